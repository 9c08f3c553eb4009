/*
 * Represents a named role holding a list of permissions and a list of version strings, converted
 * to and from a MsgDataMap. Alongside the list it keeps a Hashtable indexed by the lowercased
 * permission key, which HasPermission and SetPermission use for case-insensitive lookup. Only
 * MsgDecode and SetPermission fill that table. Permissions added by assigning Permisssions or by
 * changing the list directly are not seen by HasPermission.
 */
using Analytic.Engine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Analytic.Schools
{
    public class PermissionRole : IMsgEncodable
    {
        private string _name = "";
        private bool _isSystemRole = false;
        private bool _isSpecialRole = false;
        private List<Permission> _permissions = new List<Permission>();
        /// <summary>
        /// Maps each lowercased Key to the same Permission object held in _permissions; the two
        /// must be changed together.
        /// </summary>
        private Hashtable _permissionMap = new Hashtable();
        private List<string> _versions = new List<string>();


        public string Name
        {
            get => _name;
            set => _name = value;
        }
        public bool IsSpecialRole
        {
            get => _isSpecialRole;
            set => _isSpecialRole = value;
        }
        public List<Permission> Permisssions
        {
            get => _permissions;
            set => _permissions = value;
        }
        public bool IsSystemRole
        {
            get => _isSystemRole;
            set => _isSystemRole = value;
        }
        public List<string> Versions
        {
            get => _versions;
            set => _versions = value;
        }

        public PermissionRole()
        {
            Clear();
        }

        public void Clear()
        {
            _name = "";
            _isSystemRole = false;
            _isSpecialRole = false;
            _permissions.Clear();
            _permissionMap.Clear();
            _versions.Clear();
        }

        public MsgData MsgEncode()
        {
            var contents = new MsgDataMap();
            // The role name is sent under the key Role, matching MsgDecode.
            contents.PutValue("Role", _name);
            contents.PutValue("IsSystemRole", _isSystemRole);
            contents.PutValue("IsSpecialRole", _isSpecialRole);
            contents.PutItem("PermissionArray", MsgDataArray.CreateFromObjects(_permissions));
            contents.PutItem("VersionArray", _versions.MsgEncode());
            return contents;
        }

        public void MsgDecode(MsgData data)
        {
            // Clear runs before the type check, so a non-map argument leaves the role emptied as
            // well as throwing.
            Clear();
            var contents = data as MsgDataMap;
            if (contents == null)
                throw new MsgDataTypeException(GetType().Name);

            contents.GetValue("Role", ref _name);
            contents.GetValue("IsSystemRole", ref _isSystemRole);
            contents.GetValue("IsSpecialRole", ref _isSpecialRole);
            var array = contents.GetArray("PermissionArray");
            if (array != null)
            {
                foreach (var item in array)
                {
                    var permission = new Permission();
                    permission.MsgDecode(item);
                    _permissions.Add(permission);
                    // Keys differing only in case are both kept in the list, but the table keeps
                    // the last one, which then decides HasPermission.
                    _permissionMap[permission.Key.ToLower()] = permission;
                }
            }
            if(contents.ContainsKey("VersionArray"))
                _versions.MsgDecode(contents.GetItem("VersionArray"));
        }

        /// <summary>
        /// Returns true only when the stored value begins with y or Y, so "Yes" and "y" grant while
        /// "No", an empty value or a missing key deny. The key is matched without regard to case.
        /// </summary>
        public bool HasPermission(string key)
        {
            var value = "";
            if (_permissionMap.ContainsKey(key.ToLower()))
            {
                var permission = (Permission)_permissionMap[key.ToLower()];
                value = permission.Value;
            }

            if (value.Length == 0)
                return false;
            if (value.ToLower().Substring(0, 1) == "y")
                return true;
            return false;
        }

        /// <summary>
        /// Updates the existing entry found case-insensitively, or adds a new one with the key as
        /// given. It stores Yes or No so that HasPermission reads the same flag back.
        /// </summary>
        public void SetPermission(string key, bool value)
        {
            Permission permission;
            if (_permissionMap.ContainsKey(key.ToLower()))
            {
                permission = (Permission)_permissionMap[key.ToLower()];
            }
            else
            {
                permission = new Permission { Key = key };
                _permissionMap[key.ToLower()] = permission;
                _permissions.Add(permission);
            }
            permission.Value = value ? "Yes" : "No";
        }

    }
}
