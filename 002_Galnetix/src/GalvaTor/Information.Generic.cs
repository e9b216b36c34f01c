/*
 * Wraps a name that may be a member of enum T and keeps its views in step: the name, its InfoHash
 * value, and the parsed enum and its integer value when the name is a member of T. Equality,
 * GetHashCode and the int conversion all use only the hash, so two instances with the same name
 * compare equal.
 */
using System;
using UnityEngine;

namespace GalvaTor
{
    /// <summary>
    /// The hash of an info name, as the data files hold it: the same in every run, as the engine's runtime gives a
    /// string's hash (h * 31 + each character), where .NET's string.GetHashCode changes from run to run.
    /// </summary>
    public static class InfoHash
    {
        public static int ToInfoHash(this string name)
        {
            int hash = 0;
            foreach (char c in name)
            {
                // Overflow wraps instead of throwing. For example, "ab" gives 97 * 31 + 98 = 3105,
                // and the empty string gives 0.
                hash = unchecked(hash * 31 + c);
            }
            return hash;
        }
    }

    public class Information<T>
    {
        string _sInfoName = string.Empty;
        int _iInfoHash = 0;
        T _eInfoEnum = default(T);
        int _iInfoIndex = 0;
        
        public Information()
        {
            // The empty string hashes to 0, the same as the starting hash, so this assignment
            // skips the enum parse and only stores the name.
            sInfoName = string.Empty;
        }

        public override bool Equals(object obj)
        {
            return this == (obj as Information<T>);
        }

        public override int GetHashCode()
        {
            return iInfoHash;
        }

        public string sInfoName
        {
            get
            {
                return _sInfoName;
            }
            // The hash, enum and index are refreshed only when the new hash differs, and the enum
            // and index only when the name is a member of T. A name outside T leaves the earlier
            // enum and index in place.
            set
            {
                if (_iInfoHash != value.ToInfoHash())
                {
                    _iInfoHash = value.ToInfoHash();
                    if (System.Enum.IsDefined(typeof(T), value))
                    {
                        _eInfoEnum = (T)System.Enum.Parse(typeof(T), value);
                        _iInfoIndex = (int)System.Enum.Parse(typeof(T), value);
                    }
                }
                _sInfoName = value;
            }
        }

        public int iInfoHash
        {
            get
            {
                return _iInfoHash;
            }
        }

        public T eInfoEnum
        {
            get
            {
                return _eInfoEnum;
            }

            set
            {
                // Going through sInfoName keeps the name and hash in step with the enum.
                if (_eInfoEnum.Equals(value) == false)
                {
                    sInfoName = value.ToString();
                }
            }
        }

        public int iInfoIndex
        {
            get
            {
                // 0 counts as not yet set, so for a member whose value is 0 the name is parsed
                // again on every read. Enum.Parse throws if the name is not a member of T.
                if (_iInfoIndex == 0)
                {
                    _iInfoIndex = (int)System.Enum.Parse(typeof(T), sInfoName);
                }

                return _iInfoIndex;
            }
        }

        public static implicit operator int(Information<T> fp)
        {
            return fp.iInfoHash;
        }

        public static bool operator ==(Information<T> a, Information<T> b)
        {
            if (System.Object.ReferenceEquals(a, null) == false &&
                System.Object.ReferenceEquals(b, null) == false)
            {
                return a.iInfoHash == b.iInfoHash;
            }
            else
            {
                return System.Object.ReferenceEquals(a, b);
            }
        }

        public static bool operator !=(Information<T> a, Information<T> b)
        {
            if (System.Object.ReferenceEquals(a, null) == false &&
                System.Object.ReferenceEquals(b, null) == false)
            {
                return a.iInfoHash != b.iInfoHash;
            }
            else
            {
                return !System.Object.ReferenceEquals(a, b);
            }
        }
    }
}
