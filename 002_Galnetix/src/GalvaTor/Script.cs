/*
 * Models script data. Value<Info> pairs an InfoTarget or InfoAction descriptor with a dictionary
 * of field values keyed by each field's iInfoHash; Target and Action are its two concrete forms.
 * LineScript joins one Target and one Action with a probability, a delay and flags, and
 * LineConditional and LineEvent extend it. Bundle<T> groups lines with a wrap mode, a check mode
 * and a run index. InfoTarget lists the InfoActions it can use, and m_Array_ActionName filters
 * that list by script division. Several constructors read ManagerData.m_Instance, so its script
 * info arrays must be loaded first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using System.Xml.Schema;
using System.Xml.Serialization;

namespace GalvaTor
{
	public partial class Data
	{
		public class Script
		{
			//- Method
			public class Value< Info >
			{
				public Info info;
				/// <summary>
				/// Values are keyed by the field's iInfoHash, not by position; the indexer
				/// translates a field position into that key.
				/// </summary>
				public Dictionary< int, object > m_oValueDictionary;

                public Value()
                {
                    this.info = default(Info);
                    this.m_oValueDictionary = new Dictionary<int, object>();
                }

				public Value( Value< Info > value )
				{
					this.info = value.info;
					// The copy gets a new dictionary with the same entries, so adding or removing
					// keys on one leaves the other alone. The info object and any reference-type
					// values are shared.
					this.m_oValueDictionary = new Dictionary< int, object >( value.m_oValueDictionary );
				}

				public Common.InfoField[] m_InfoFieldList
				{
					get
					{
						if(this.info is InfoTarget)
						{ return (this.info as InfoTarget).m_InfoFieldList; }
						else if(this.info is InfoAction)
						{ return (this.info as InfoAction).m_InfoFieldList; }
						// Returns null when info is neither an InfoTarget nor an InfoAction,
						// including when info is null.
						return null;
					}
					set
					{
						// Writes into the shared info object, so every Value using that info sees
						// the new list. When info is neither type, info is reset to its default
						// instead.
						if(this.info is InfoAction)
						{ (this.info as InfoAction).m_InfoFieldList = value; }
						else if(this.info is InfoTarget)
						{ (this.info as InfoTarget).m_InfoFieldList = value; }
						else
						{ this.info = default(Info); }
					}
				}

				/// <summary>
				/// Reading normalizes the stored value. If the key is missing or null, or holds the
				/// wrong type for the field's FieldType, the type default (0, 0.0f, an empty
				/// string, or opaque black Color32) is stored and returned. For example, an Int
				/// field holding "abc" reads back as 0. Values for other field types are returned
				/// as stored, so a missing key for them throws KeyNotFoundException.
				/// </summary>
				public object this[ int index ]
				{
					get
					{
						if(this.m_oValueDictionary == null)
						{ this.m_oValueDictionary = new Dictionary< int, object >( ); }

						switch(this.m_InfoFieldList[ index ].m_InfoFieldType.eInfoEnum)
						{
							case FieldType.Int:
								this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ] = (!this.m_oValueDictionary.ContainsKey( this.m_InfoFieldList[ index ].iInfoHash ) ||
																									  (this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ] == null) ||
																									  !(this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ] is int)) ?
									0 : this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ];
								break;

							case FieldType.Float:
								this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ] = (!this.m_oValueDictionary.ContainsKey( this.m_InfoFieldList[ index ].iInfoHash ) ||
																									  (this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ] == null) ||
																									  !(this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ] is float)) ?
									0.0f : this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ];
								break;

							case FieldType.String:
								this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ] = (!this.m_oValueDictionary.ContainsKey( this.m_InfoFieldList[ index ].iInfoHash ) ||
																									  (this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ] == null) ||
																									  !(this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ] is string)) ?
									string.Empty : this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ];
								break;

							case FieldType.Color:
								this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ] = (!this.m_oValueDictionary.ContainsKey( this.m_InfoFieldList[ index ].iInfoHash ) ||
																									  (this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ] == null) ||
																									  !(this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ] is Color32)) ?
									new Color32( 0, 0, 0, 255 ) : this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ];
								break;
						}

						return this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ];
					}
					set
					{
						if(this.m_oValueDictionary == null)
						{ this.m_oValueDictionary = new Dictionary<int, object>( ); }

						// Stores value as given, with no type check; the getter only normalizes it
						// on the next read.
						if(this.m_oValueDictionary.ContainsKey( this.m_InfoFieldList[ index ].iInfoHash ))
						{ this.m_oValueDictionary[ this.m_InfoFieldList[ index ].iInfoHash ] = value; }
						else
						{ this.m_oValueDictionary.Add( this.m_InfoFieldList[ index ].iInfoHash, value ); }
					}
				}
			}

			public class Target : Value< InfoTarget >
			{
				public Target( )
				{ }

				public Target( Target target )
					:base( target )
				{
				}
			}

			public class Action : Value< InfoAction >
			{
				public Action( )
				{ }

				public Action( Action infoaction )
					:base( infoaction )
				{
				}
			}

			public class LineScript
			{
				public int iProbability;
				public float m_Delay;
				public bool m_Active;
				public Target m_Target;
				public Action m_Action;
				public bool m_InGameActive;
				public int m_Type;
				public int m_Bundle;
				public int m_Line_Index;
				string[] _Array_TargetName;
				string[] _Array_ActionName;

				public LineScript( )
				{
					// A new line has probability 1000, is active, and starts on the first loaded
					// target and action infos, so both script info arrays must be non-empty.
					// m_Bundle and m_Line_Index start at -1.
					this.iProbability = 1000;
					this.m_Delay = 0.0f;
					this.m_Active = true;
					this.m_Target = new Target( );
					this.m_Target.info = ManagerData.m_Instance.m_Data.m_Array_Script_InfoTarget[ 0 ];
					this.m_Action = new Action( );
					this.m_Action.info = ManagerData.m_Instance.m_Data.m_Array_Script_InfoAction[ 0 ];
					this.m_Bundle = -1;
					this.m_Line_Index = -1;
				}

				public LineScript( LineScript linescript )
				{
					this.iProbability = linescript.iProbability;
					this.m_Delay = linescript.m_Delay;
					this.m_Active = linescript.m_Active;
					// Deep-copies the target and action through their copy constructors. m_Type is
					// not copied and stays 0.
					this.m_Target = new Target( linescript.m_Target );
					this.m_Action = new Action( linescript.m_Action );
					this.m_InGameActive = linescript.m_InGameActive;
					this.m_Bundle = linescript.m_Bundle;
					// The copy receives the source's line index.
					this.m_Line_Index = linescript.m_Line_Index;
				}

				public override string ToString( )
				{
					string str_Target = string.Empty;
					string str_Action = string.Empty;
					// Each value is followed by ", " in dictionary enumeration order. For example,
					// target values 3 and "a" give "3, a, ".
					foreach(object target in this.m_Target.m_oValueDictionary.Values)
						str_Target += target + ", ";
					foreach(object action in this.m_Action.m_oValueDictionary.Values)
						str_Action += action + ", ";

					return string.Format( "({0} : {1}), ({2} : {3})", this.m_Target.info.sInfoName, str_Target, this.m_Action.info.sInfoName, str_Action );
				}

				public string[] m_Array_TargetName
				{
					get
					{
						int count = ManagerData.m_Instance.m_Data.m_Array_Script_InfoTarget.Length;
						// Refills the names from the loaded target infos on every read, and reuses
						// the cached array only when its length still matches. For example, with 4
						// targets and a cached length of 3, a new array of 4 is made.
						this._Array_TargetName = (this._Array_TargetName != null) ? (this._Array_TargetName.Length == count) ? this._Array_TargetName : new string[ count ] : new string[ count ];
						for(int a = 0; a < count; a++)
						{ this._Array_TargetName[ a ] = ManagerData.m_Instance.m_Data.m_Array_Script_InfoTarget[ a ].sInfoName; }
						return this._Array_TargetName;
					}
				}

				public string[] m_Array_ActionName
				{
					get
					{
						InfoTarget infoTarget = ManagerData.m_Instance.Hash2InfoTarget( this.m_Target.info.iInfoHash );
						// When the target's hash finds no info, the earlier cached array, possibly
						// null, is returned unchanged.
						if(infoTarget != null)
						{
							InfoAction[] infoaction = null;

							// A conditional line keeps actions not marked Event, and an event line
							// keeps actions not marked Conditional, so actions marked All appear
							// in both lists.
							if(this is LineConditional)
							{ infoaction = Util.m_Instance.Array_FindAll(infoTarget.m_UsingList, x => x.m_eScriptDivision != ScriptDivision.Event); }
							else if(this is LineEvent)
							{ infoaction = Util.m_Instance.Array_FindAll(infoTarget.m_UsingList, x => x.m_eScriptDivision != ScriptDivision.Conditional); }

							int count = infoaction.Length;
							// Uses the same cache reuse as m_Array_TargetName, sized to the
							// filtered action count.
							this._Array_ActionName = (this._Array_ActionName != null) ? (this._Array_ActionName.Length == infoaction.Length) ? this._Array_ActionName : new string[ infoaction.Length ] : new string[ infoaction.Length ];
							for(int a = 0; a < count; a++)
							{ this._Array_ActionName[ a ] = infoaction[ a ].sInfoName; }
						}
						return this._Array_ActionName;
					}
				}
			}

			public class LineConditional : LineScript
			{
				public int[] m_iEventLinkerList;
				public bool m_bAndChecking;

				public LineConditional( )
				{
					m_iEventLinkerList = new int[0];
					m_bAndChecking = false;
				}

				public LineConditional( LineConditional lineconditional )
					:base( lineconditional )
				{
					// Copies the linker list into a new array, but m_bAndChecking is reset to
					// false rather than taken from the source.
					this.m_iEventLinkerList = new int[ lineconditional.m_iEventLinkerList.Length ];
					for(int a = 0; a < this.m_iEventLinkerList.Length; a++)
					{ this.m_iEventLinkerList[ a ] = lineconditional.m_iEventLinkerList[ a ]; }
					this.m_bAndChecking = false;
				}

                public LineConditional(LineScript linescript)
                    : base(linescript)
                {
                    // Promotes a plain LineScript: the base fields are copied and the linker list
                    // starts empty.
                    m_iEventLinkerList = new int[0];
                    m_bAndChecking = false;
                }
			}

			public class LineEvent : LineScript
			{
				public int m_Index;

				public LineEvent( )
					: base( )
				{
					this.m_Index = -1;
				}

				public LineEvent( LineEvent lineevent )
					:base( lineevent )
				{
					// m_Index is reset to -1 rather than copied from the source.
					this.m_Index = -1;
				}
			}

			public class Bundle< T >
			{
				public bool bActive;
				public WrapMode eWrapMode;
				public CheckMode eCheckMode;
				public T[] m_Array_Line;
				public int index_run;

				public Bundle( )
				{
					this.eWrapMode = WrapMode.None;
					this.eCheckMode = CheckMode.None;
					// A new bundle is active, holds no lines, and starts index_run at 0.
					this.m_Array_Line = new T[ 0 ];
					this.bActive = true;
					this.index_run = 0;

					Init( );
				}

                public Bundle(Bundle<T> bundle)
                {
                    this.eWrapMode = bundle.eWrapMode;
                    this.eCheckMode = bundle.eCheckMode;
                    this.m_Array_Line = new T[ bundle.m_Array_Line.Length ];

                    for(int a = 0; a < bundle.m_Array_Line.Length; a++)
                    { this.m_Array_Line[ a ] = (T)Activator.CreateInstance(typeof(T), bundle.m_Array_Line[ a ]); }
                    this.bActive = bundle.bActive;
                    // index_run is carried over, unlike LineEvent.m_Index, which its copy resets.
                    this.index_run = bundle.index_run;

                    Init( );
                }

                public void Init( )
				{
				}
			}

			public class InfoTarget : Information< Script_Target >
			{
				public Common.InfoField[] m_InfoFieldList;
				public int[] m_UsingHashList;
				public InfoAction[] m_UsingList;
                public bool m_Quest;

                public InfoTarget()
                {
                    this.sInfoName = FieldType.Int.ToString();
                    this.m_InfoFieldList = new Common.InfoField[0];
                    this.m_UsingHashList = new int[0];
                    this.m_UsingList = new InfoAction[0];
                    this.m_Quest = false;
                }

                public InfoTarget(InfoTarget information)
                {
                    this.sInfoName = information.sInfoName;
                    // Shallow copy: the field list, hash list and using list arrays are shared
                    // with the source, so changing an element through one shows in the other.
                    this.m_InfoFieldList = information.m_InfoFieldList;
                    this.m_UsingHashList = information.m_UsingHashList;
                    this.m_UsingList = information.m_UsingList;
                    this.m_Quest = information.m_Quest;
                }
			}

			public class InfoAction : Information< Script_Action >
			{
				public Common.InfoField[] m_InfoFieldList;
				public int[] m_UsingHashList;
				public ScriptDivision m_eScriptDivision;
                public bool m_Quest;

                public InfoAction()
                {
                    this.sInfoName = FieldType.Int.ToString();
                    this.m_InfoFieldList = new Common.InfoField[0];
                    this.m_UsingHashList = new int[0];
                    // The default division All puts a new action in both filtered lists of
                    // m_Array_ActionName.
                    this.m_eScriptDivision = ScriptDivision.All;
                    this.m_Quest = false;
                }

                public InfoAction(InfoAction information)
                {
                    this.sInfoName = information.sInfoName;
                    // Same shallow copy as InfoTarget's; the field list and hash list arrays are
                    // shared.
                    this.m_InfoFieldList = information.m_InfoFieldList;
                    this.m_UsingHashList = information.m_UsingHashList;
                    this.m_eScriptDivision = information.m_eScriptDivision;
                    this.m_Quest = information.m_Quest;
                }
			}

			//- Info
			public Bundle< LineConditional >[] m_BundleConditionalList;
			/// <summary>
			/// Both bundle arrays are null until assigned; no constructor here creates them.
			/// </summary>
			public Bundle< LineEvent >[] m_BundleEventList;
		}
	}
}
