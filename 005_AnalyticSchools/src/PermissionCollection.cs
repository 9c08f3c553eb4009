/*
 * Stores permissions by key and answers whether a key is granted. A key is granted when AllowAll
 * is set, or when its stored Value equals "yes" ignoring case. AddPermission(string) stores "Yes",
 * and adding an existing key replaces the earlier entry.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace Analytic.Schools
{
    public class PermissionCollection
    {

        /// <summary>
        /// Keys are lowercased on insert and lookup, and the dictionary also ignores case, so
        /// "Edit" and "EDIT" share one entry.
        /// </summary>
        private Dictionary<string, Permission> PermissionTable { get; set; } = new Dictionary<string, Permission>(StringComparer.OrdinalIgnoreCase);

        public PermissionCollection()
        {
        }


        public bool AllowAll { get; set; }

        public void ClearPermissions()
        {
            PermissionTable.Clear();
        }

        public void AddPermission(string permission)
        {
            PermissionTable[permission.ToLower()] = new Permission { Key = permission, Value = "Yes" };

        }

        public void AddPermission( Permission permission )
        {
            PermissionTable[permission.Key.ToLower()] = permission;
        }

        /// <summary>
        /// A missing key returns false. A stored value such as "No" denies, while "YES" grants.
        /// </summary>
        public bool HasPermission(string permissionString)
        {
            permissionString = permissionString.ToLower();
            if (this.AllowAll)
            {
                return true;
            }
            if( !PermissionTable.ContainsKey( permissionString ) )
            {
                return false;
            } 
            return ( String.Compare( PermissionTable[permissionString].Value, "yes", true ) == 0 );
        }

        /// <summary>
        /// Permission key string for system-administrator access. HasPermission treats it like any
        /// other stored key.
        /// </summary>
        public const string SysAdminAccessKey = "#SysAdminAccess";
    }
}
