/*
 * Loads a character's puzzle illustration sprite, padding the id to two digits, so id 7 reads
 * Illustration/Puzzle/Character_Img07.
 */
using System;

public class CharacterPuzzleResourceHolder : ResourceHolderComponent<UnityEngine.Sprite>
{
	public CharacterPuzzleResourceHolder() : base()
	{

	}

    public UnityEngine.Sprite Get(int char_id)
	{
        
        string numKey = String.Format("{0:D2}", char_id);
        return this.GetByPath($"Illustration/Puzzle/Character_Img{numKey}") ;
    }

}
