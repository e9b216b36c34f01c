/*
 * Holds a collider's outlines, each a list of 2D points (m_AreaPath) with a list of Action entries
 * that pair two directions with a list of point indexes. Collider keeps its outlines in an array
 * that Add, RemoveAt and RemoveAll replace with a new array on each change instead of editing it
 * in place. The copy constructors rebuild every outline, so a copied Collider shares no
 * DirectionAreaPath or Action object with its source. The private View flags are not copied by any
 * copy constructor, so copies start with all of them false.
 */
using System;
using UnityEngine;

namespace GalvaTor
{
    [System.Serializable]
    public class Collider
    {
        public enum Direction
        {
            None  
            , Left
            , Top
            , Right
            , Bottom
            , Left_Top
            , Top_Right
            , Right_Bottom
            , Bottom_Left
            , Max
        }

        [System.Serializable]
        public class Action
        {
            public Direction m_NowMove = Direction.None;
            public Direction m_Direction = Direction.None;
            /// <summary>
            /// Starts empty and grows by one element on each Add call.
            /// </summary>
            public int[] m_Active_AreaPath_Index = new int[0];

            private int _Add_AreaPath_Index = 0;
            private bool _View_AreaPath_Index = false;

            public Action()
            {
                m_NowMove = Direction.None;
                m_Direction = Direction.None;
                m_Active_AreaPath_Index = new int[0];
            }
            /// <summary>
            /// Copies both directions but not the index list, so the copy starts with an empty
            /// m_Active_AreaPath_Index.
            /// </summary>
            public Action(Action action)
            {
                m_NowMove = action.m_NowMove;
                m_Direction = action.m_Direction;

                m_Active_AreaPath_Index = new int[0];
            }

            public int m_Add_AreaPath_Index
            {
                get
                {
                    return _Add_AreaPath_Index;
                }
                set
                {
                    _Add_AreaPath_Index = value;
                }
            }

            public bool m_View_AreaPath_Index
            {
                get
                {
                    return _View_AreaPath_Index;
                }
                set
                {
                    _View_AreaPath_Index = value;
                }
            }

            /// <summary>
            /// Builds an array one longer, copies the old entries in order and puts the new index
            /// last, so [2, 5] plus 7 gives [2, 5, 7]. Duplicates are not checked, and each call
            /// allocates a new array, so code holding the old array still sees the old contents.
            /// </summary>
            public void Add(int viewareapathindex)
            {
                int[] arrTmp = new int[m_Active_AreaPath_Index.Length + 1];

                for (int i = 0; i < m_Active_AreaPath_Index.Length; i++)
                {
                    arrTmp[i] = m_Active_AreaPath_Index[i];
                }

                arrTmp[m_Active_AreaPath_Index.Length] = viewareapathindex;

                m_Active_AreaPath_Index = arrTmp;
            }

            public void RemoveAt(int index)
            {

            }
        }

        [System.Serializable]
        public class DirectionAreaPath
        {
            public Action[] m_Action = new Action[0];
            public Vector2[] m_AreaPath = new Vector2[0];

            private bool _View_This = false;
            private bool _View_Path = false;
            private bool _View_Path_Guide = false;
            private bool _View_Action = false;

            public DirectionAreaPath()
            {
                m_Action = new Action[0];
                m_AreaPath = new Vector2[0];
            }

            /// <summary>
            /// Each Action goes through Action's copy constructor, so the copied actions keep their
            /// directions but lose their index lists. Points are copied by value.
            /// </summary>
            public DirectionAreaPath(DirectionAreaPath directionareapath)
            {
                m_Action = new Action[directionareapath.m_Action.Length];
                for (int i = 0; i < directionareapath.m_Action.Length; i++)
                {
                    m_Action[i] = new Action(directionareapath.m_Action[i]);
                }

                m_AreaPath = new Vector2[directionareapath.m_AreaPath.Length];
                for (int i = 0; i < directionareapath.m_AreaPath.Length; i++)
                {
                    m_AreaPath[i] = new Vector2(directionareapath.m_AreaPath[i].x, directionareapath.m_AreaPath[i].y);
                }
            }

            public bool m_View_This
            {
                get
                {
                    return _View_This;
                }
                set
                {
                    _View_This = value;
                }
            }

            public bool m_View_Path
            {
                get
                {
                    return _View_Path;
                }
                set
                {
                    _View_Path = value;
                }
            }

            public bool m_View_Path_Guide
            {
                get
                {
                    return _View_Path_Guide;
                }
                set
                {
                    _View_Path_Guide = value;
                }
            }

            public bool m_View_Action
            {
                get
                {
                    return _View_Action;
                }
                set
                {
                    _View_Action = value;
                }
            }
        }

        public DirectionAreaPath[] m_DirectionAreaPath = new DirectionAreaPath[0];

        /// <summary>
        /// Reads the source through its indexer and Length, and copies each outline with
        /// DirectionAreaPath's copy constructor.
        /// </summary>
        public Collider(Collider collider)
        {
            m_DirectionAreaPath = new DirectionAreaPath[collider.Length];
            for (int i = 0; i < collider.Length; i++)
            {
                m_DirectionAreaPath[i] = new DirectionAreaPath(collider[i]);
            }
        }

        public Collider() { m_DirectionAreaPath = new DirectionAreaPath[0]; }

        /// <summary>
        /// Get returns null instead of throwing when index is at or past the end, such as index 3
        /// on a three-element array. A negative index still throws. Set has no such check and
        /// throws for any out-of-range index.
        /// </summary>
        public DirectionAreaPath this[int index]
        {
            get
            {
                if (m_DirectionAreaPath.Length <= index)
                {
                    return null;
                }

                return m_DirectionAreaPath[index];
            }
            set
            {
                m_DirectionAreaPath[index] = value;
            }
        }

        public int Length { get { return m_DirectionAreaPath.Length; } }

        /// <summary>
        /// Existing outlines are kept as they are. The added outline itself is stored as given,
        /// not copied.
        /// </summary>
        public void Add(DirectionAreaPath directionareapath)
        {
            DirectionAreaPath[] arrTmp = new DirectionAreaPath[m_DirectionAreaPath.Length + 1];

            for (int i = 0; i < m_DirectionAreaPath.Length; i++)
            {
                arrTmp[i] = m_DirectionAreaPath[i];
            }

            arrTmp[m_DirectionAreaPath.Length] = directionareapath;

            m_DirectionAreaPath = arrTmp;
        }

        /// <summary>
        /// Util.m_Instance.Array_RemoveAt does the removal, and the field is replaced by whatever
        /// array it returns.
        /// </summary>
        public void RemoveAt(int index)
        {
            m_DirectionAreaPath = Util.m_Instance.Array_RemoveAt<DirectionAreaPath>(m_DirectionAreaPath, index);
        }

        /// <summary>
        /// Replaces the array instead of clearing it, so an array taken earlier from
        /// m_DirectionAreaPath keeps its outlines.
        /// </summary>
        public void RemoveAll()
        {
            m_DirectionAreaPath = new DirectionAreaPath[0];
        }
    }
}
