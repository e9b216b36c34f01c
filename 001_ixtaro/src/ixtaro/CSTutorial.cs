/*
 * Records the player's tutorial stage as a single optional integer, whose presence is tracked
 * apart from its value.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>튜토리얼 기록</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSTutorial")]
    [global::System.Serializable]
    public class CSTutorial : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Null means no stage is sent, and tutorial_stage then reads 0, so a recorded stage 0 and
        /// a missing one differ only in tutorial_stageSpecified.
        /// </summary>
        private int? _tutorial_stage;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"tutorial_stage", DataFormat=global::ProtoBuf.DataFormat.TwosComplement)]
        public int tutorial_stage
        {
            get { return _tutorial_stage.GetValueOrDefault(); }
            set { _tutorial_stage = value; }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool tutorial_stageSpecified
        {
            get { return _tutorial_stage != null; }
            // Switching to specified on an unset field stores 0; switching to unspecified drops
            // any stored stage.
            set { if(value == (_tutorial_stage == null)) _tutorial_stage = value ? this.tutorial_stage : (int?)null; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
