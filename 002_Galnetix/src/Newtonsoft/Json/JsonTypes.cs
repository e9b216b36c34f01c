/*
 * Shared enums, interfaces and delegates for Newtonsoft.Json: serializer setting choices, line
 * info for error positions, XML node wrappers for the XML converter, LINQ token enumerables,
 * change notification types, schema id handling, the contract resolver and value provider, and
 * internal interfaces that expose the object a wrapped list or dictionary holds. They carry no
 * logic themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Newtonsoft.Json
{
    public enum ConstructorHandling
    {
        Default,
        AllowNonPublicDefaultConstructor,
    }

    /// <summary>
    /// Flags: IgnoreAndPopulate is 3, Ignore 1 | Populate 2, so an &amp; test for either bit also
    /// matches it; Include at 0 sets no bit.
    /// </summary>
    [Flags]
    public enum DefaultValueHandling
    {
        Include = 0,
        Ignore = 1,
        Populate = 2,
        IgnoreAndPopulate = 3,
    }

    public enum Formatting
    {
        None,
        Indented,
    }

    /// <summary>
    /// HasLineInfo tells whether LineNumber and LinePosition describe a real position in the JSON
    /// text.
    /// </summary>
    public interface IJsonLineInfo
    {
        bool HasLineInfo();
        int LineNumber { get; }
        int LinePosition { get; }
    }

    public enum MemberSerialization
    {
        OptOut,
        OptIn,
    }

    public enum MissingMemberHandling
    {
        Ignore,
        Error,
    }

    public enum NullValueHandling
    {
        Include,
        Ignore,
    }

    public enum ObjectCreationHandling
    {
        Auto,
        Reuse,
        Replace,
    }

    [Flags]
    public enum PreserveReferencesHandling
    {
        /// <summary>
        /// All is 3, Objects 1 | Arrays 2.
        /// </summary>
        None = 0,
        Objects = 1,
        Arrays = 2,
        All = 3,
    }

    public enum ReferenceLoopHandling
    {
        Error,
        Ignore,
        Serialize,
    }

    /// <summary>
    /// Default is 0, the value a member has when no requirement is set.
    /// </summary>
    public enum Required
    {
        Default,
        AllowNull,
        Always,
    }

    /// <summary>
    /// All is 3, Objects | Arrays, and leaves out Auto at 4, so All &amp; Auto is 0 and
    /// HasFlag(Auto) on All is false.
    /// </summary>
    [Flags]
    public enum TypeNameHandling
    {
        None = 0,
        Objects = 1,
        Arrays = 2,
        Auto = 4,
        All = 3,
    }
}

namespace Newtonsoft.Json.Converters
{
    internal interface IXmlDeclaration : IXmlNode
    {
        string Version { get; }
        string Encoding { get; set; }
        string Standalone { get; set; }
    }

    internal interface IXmlElement : IXmlNode
    {
        void SetAttributeNode(IXmlNode attribute);
        string GetPrefixOfNamespace(string namespaceURI);
    }

    public enum JsonDateTimeSerializationMode
    {
        Local,
        Utc,
        Unspecified,
        RoundtripKind,
    }
}

namespace Newtonsoft.Json.Linq
{
    public interface IJEnumerable<T> : IEnumerable<T> where T : JToken
    {
        IJEnumerable<JToken> this[object key] { get; }
    }
}

namespace Newtonsoft.Json.ObservableSupport
{
    public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);

    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }

    public interface INotifyPropertyChanging
    {
        event PropertyChangingEventHandler PropertyChanging;
    }

    public enum NotifyCollectionChangedAction
    {
        Add,
        Remove,
        Replace,
        Move,
        Reset,
    }

    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}

namespace Newtonsoft.Json.Schema
{
    public enum UndefinedSchemaIdHandling
    {
        None,
        UseTypeName,
        UseAssemblyQualifiedName,
    }

    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}

namespace Newtonsoft.Json.Serialization
{
    public interface IContractResolver
    {
        JsonContract ResolveContract(Type type);
    }

    internal interface IMetadataTypeAttribute
    {
        Type MetadataClassType { get; }
    }

    /// <summary>
    /// Gets or sets one member on a given target object, so the caller needs no knowledge of how
    /// that member is reached.
    /// </summary>
    public interface IValueProvider
    {
        void SetValue(object target, object value);
        object GetValue(object target);
    }

    /// <summary>
    /// Builds an object from a params argument list, so constructors of any parameter count share
    /// one delegate shape.
    /// </summary>
    public delegate object ObjectConstructor<T>(params object[] args);
}

namespace Newtonsoft.Json.Utilities
{
    internal delegate T Creator<T>();
    public delegate object D1();

    /// <summary>
    /// Each wrapped interface is itself an IList or IDictionary and also exposes the underlying
    /// object it wraps.
    /// </summary>
    internal interface IWrappedCollection : IList
    {
        object UnderlyingCollection { get; }
    }

    internal interface IWrappedDictionary : IDictionary
    {
        object UnderlyingDictionary { get; }
    }

    internal interface IWrappedList : IList
    {
        object UnderlyingList { get; }
    }

    internal delegate TResult MethodCall<T, TResult>(T target, params object[] args);
}
