/*
 * Requests a user's profile, naming it by one required string id.
 */
using ProtoBuf;
using System;
using System.Xml.Serialization;

namespace ixtaro
{
    /// <summary>유저 프로필 요청</summary>
    [global::ProtoBuf.ProtoContract(Name=@"CSUserProfile")]
    [global::System.Serializable]
    public class CSUserProfile : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required, with no null fallback, so an unassigned id reads null; the string is written
        /// as a length-delimited UTF-8 field.
        /// </summary>
        private string _profile_id;
        private global::ProtoBuf.IExtension extensionObject;
        
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"profile_id", DataFormat=global::ProtoBuf.DataFormat.Default)]
        public string profile_id
        {
            get { return _profile_id; }
            set { _profile_id = value; }
        }

        IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
}
