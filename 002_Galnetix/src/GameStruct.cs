/*
 * Serializable value types for a character's loadout. StructParts holds one equipped item's id,
 * class, skills, and attack and hp with their bonuses. StructPlayer groups identity, levels, four
 * part slots and a pet id. A null inventory record yields an all-zero part, and skill values are
 * summed from ModelManager's skill master table.
 */
using UnityEngine;
using Galnetix;
using MVP;
using UniLinq;

[System.Serializable]
public struct StructParts
{
    public int m_item_id; 
    public int m_class_id;
    public int[] m_skills;
    public int m_atk;
    public int m_atk_bonus;
    public int m_hp;
    public int m_hp_bonus;

    /// <summary>
    /// The defaults describe an empty part with class 0 and null skills, which GetAttack, GetHp and
    /// GetSkillValue all treat as contributing 0.
    /// </summary>
    public StructParts(int item_id = 0, int class_id = 0, int[] skills = null, int atk = 0, int atk_bonus = 0, int hp = 0, int hp_bonus = 0)
    {
        m_item_id = item_id;
        m_class_id = class_id;
        m_skills = skills;
        m_atk = atk;
        m_atk_bonus = atk_bonus;
        m_hp = hp;
        m_hp_bonus = hp_bonus;
    }

    public StructParts(ixtaro.ReactivePbItem reactiveInventoryRecord)
    {
        if (reactiveInventoryRecord != null)
        {
            m_item_id = reactiveInventoryRecord.item_id;
            m_class_id = reactiveInventoryRecord.class_id;
            // Skills are taken into an array at construction. Base attack and hp come from
            // ReactivePbItemController, while the bonuses are read from the record's reactive
            // values.
            m_skills = reactiveInventoryRecord.skills.ToArray();
            m_atk = ixtaro.ReactivePbItemController.GetNormalAttack(reactiveInventoryRecord);
            m_atk_bonus = reactiveInventoryRecord.atk_bonus.Value;
            m_hp = ixtaro.ReactivePbItemController.GetNormalHp(reactiveInventoryRecord);
            m_hp_bonus = reactiveInventoryRecord.hp_bonus.Value;
        }
        else
        {
            m_item_id = 0;
            m_class_id = 0;
            m_skills = null;
            m_atk = 0;
            m_atk_bonus = 0;
            m_hp = 0;
            m_hp_bonus = 0;
        }
    }

    public int GetAttack()
    {
        // Class 0 marks an empty slot whose stored stats are ignored. Otherwise attack is base
        // plus bonus, for example 120 + 30 = 150.
        if (m_class_id == 0)
            return 0;
        return m_atk + m_atk_bonus;
    }

    public int GetHp()
    {
        if (m_class_id == 0)
            return 0;
        return m_hp + m_hp_bonus;
    }

    public int GetSkillValue(SkillType _type)
    {
        if (m_skills == null)
            return 0;

        int result = 0;
        int skill_type = (int)_type;

        // Each occurrence counts, so a part that lists the same skill type twice adds its master
        // value twice.
        for (int i = 0, count = m_skills.Length; i < count; ++i)
        {
            if (m_skills[i] == skill_type)
            {
                result += GetSkillMasterValue(skill_type);
            }
        }
        return result;
    }

    int GetSkillMasterValue(int skill_id, int skill_level = 1)
    {
        // The key is the skill id followed by the level digits, so skill 12 at level 1 becomes
        // "121" and then 121, which indexes SkillMaster.
        int master_id = int.Parse(string.Format("{0}{1}", skill_id, skill_level));
        return ModelManager.Instance.SkillMaster[master_id].value;
    }

    int GetItemTypeValue(string typename)
    {
        int returnvalue = 0;
        // Maps a part type name to 1 through 5. Any other name, including case variants, returns
        // 0.
        switch (typename)
        {
            case "bubble":
                returnvalue = 1;
                break;

            case "hat":
                returnvalue = 2;
                break;

            case "wing":
                returnvalue = 3;
                break;

            case "sha":
                returnvalue = 4;
                break;

            case "material":
                returnvalue = 5;
                break;
        }

        return returnvalue;
    }


    public override string ToString()
    {
        return string.Format("id : {0}, class : {1}, skills.Count : {2}", m_item_id, m_class_id, m_skills == null ? 0 : m_skills.Length);
    }
}

[System.Serializable]
public struct StructPlayer
{
    public int m_uid;
    public byte m_roomSlotIndex;
    public int m_characterID;
    public int m_level;
    public int m_enhancedLevel;
    public StructParts m_sasasak;
    public StructParts m_partsBubble;
    public StructParts m_partsHead;
    public StructParts m_partsBody;
    public int m_petID;

    /// <summary>
    /// Defaulted part arguments are all-zero parts, so a player built without parts reports zero
    /// attack and hp from every slot.
    /// </summary>
    public StructPlayer(
        int uid = 0, 
        byte roomSlotIndex = new byte(), 
        int characterID = 0, 
        int level = 0, 
        int enhancedLevel = 0, 
        StructParts sasasak = new StructParts(), 
        StructParts partsBubble = new StructParts(), 
        StructParts partsHead = new StructParts(), 
        StructParts partsBody = new StructParts(),
        int petID =0
        )
    {
        m_uid = uid;
        m_roomSlotIndex = roomSlotIndex;
        m_characterID = characterID;
        m_level = level;
        m_enhancedLevel = enhancedLevel;
        m_sasasak = sasasak;
        m_partsBubble = partsBubble;
        m_partsBody = partsBody;
        m_partsHead = partsHead;
        m_petID = petID;           
    }
}
