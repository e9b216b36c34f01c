using System;
using System.Diagnostics;

namespace MVP
{
    /// <summary>
    /// Exists only in editor mode.
    /// This is developer declaration that a class (or property) made by her/him.
    /// You can use multiple user.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true), Conditional("UNITY_EDITOR")]
    public class Author : Attribute
    {
        /// <summary>
        /// Author name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; private set; }

        /// <summary>
        /// Date time.
        /// </summary>
        /// <value>The date</value>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Author"/> class.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="date">Date.</param>
        public Author(string name, string date)
        {
            Name = name;

            // Only an eight-character string is parsed: year from the first four, month from the
            // next two, day from the last two. Any other length leaves Date at its default.
            // Non-digits or out-of-range parts throw when the attribute is read.
            if (date != null && date.Length == 8)
                Date = new DateTime(int.Parse(date.Substring(0, 4)), int.Parse(date.Substring(4, 2)), int.Parse(date.Substring(6, 2)));
        }
    }
}
