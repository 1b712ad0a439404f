/*
 * Security types shared with plugins: a Permission wrapper around a UInt64 ID, a flags Role, and
 * UserInfo holding a user's name, session, role and permissions. Permissions convert implicitly to
 * and from UInt64, so numeric constants can be used as Permission values.
 */
namespace Zenronex.Plugins.Contracts
{
    using System;
    using System.Collections.Generic;

    public sealed class Security
    {
        /// <summary>
        /// A default Permission has ID 0, so it equals the permission built from 0.
        /// </summary>
        public struct Permission
        {
            public static implicit operator Permission(UInt64 id)
            {
                return new Permission { ID = id };
            }

            public static implicit operator UInt64(Permission perm)
            {
                return perm.ID;
            }

            public UInt64 ID { get; private set; }

            /// <summary>
            /// Equality and hashing use only ID, so two Permissions built from 3 are equal and hash
            /// alike in sets and dictionaries.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (!(obj is Permission))
                    return false;

                return ID.Equals(((Permission)obj).ID);
            }

            public override int GetHashCode()
            {
                return ID.GetHashCode();
            }
        }

        /// <summary>
        /// Flags values combine bitwise: USER | ADMIN is 3, and HasFlag(Role.USER) is true for both
        /// 1 and 3.
        /// </summary>
        [Flags]
        public enum Role
        {
            NONE = 0,
            USER = 1 << 0,
            ADMIN = 1 << 1,
        }

        public class UserInfo
        {
            /// <summary>
            /// The permissions sequence is stored as given, with no copy or null check.
            /// </summary>
            public UserInfo(string username, string sessionid, Role role, IEnumerable<Permission> permissions)
            {
                Role = role;
                Permissions = permissions;
                SessionID = sessionid;
                Username = username;
            }

            public string Username { get; private set; }
            public string SessionID { get; private set; }
            public Role Role { get; private set; }
            public IEnumerable<Permission> Permissions { get; private set; }
        }
    }
}
