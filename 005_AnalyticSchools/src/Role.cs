/*
 * Represents a user role: identity and audit fields, two permission blocks for master and version
 * data, a list of named permission keys and a list of version names. The encoded map flattens each
 * RoleVersionPermissions block into three boolean keys prefixed Master or Version, and stores both
 * string lists as nested items. Decode starts from Clear, so values absent from the map come back
 * as defaults. HasPermission and SetPermission treat Permissions as a set of exact strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Analytic;
using Analytic.Engine;

namespace Analytic.Schools
{
	public class Role : IMsgEncodable
	{
		public int ID { get; set; }

		public string Name { get; set; } = "";

		public string Set { get; set; } = "";

		public string ModifiedBy { get; set; } = "";

		public DateTime Timestamp { get; set; } = StandardValues.DefaultDate;

		public bool IsSystemRole { get; set; }

		public RoleVersionPermissions MasterPermissions { get; set; } = new RoleVersionPermissions();

		public RoleVersionPermissions VersionPermissions { get; set; } = new RoleVersionPermissions();

		public List<string> Permissions { get; set; } = new List<string>();

		public List<string> Versions { get; set; } = new List<string>();

		public Role() => this.Clear();

		/// <summary>
		/// Replaces both permission blocks with new instances, so a block obtained earlier is not
		/// reset.
		/// </summary>
		public void Clear()
		{
			this.ID = 0;
			this.Name = "";
			this.Set = "";
			this.ModifiedBy = "";
			this.Timestamp = StandardValues.DefaultDate;
			this.IsSystemRole = false;
			this.MasterPermissions = new RoleVersionPermissions();
			this.VersionPermissions = new RoleVersionPermissions();
			this.Permissions.Clear();
			this.Versions.Clear();
		}

		public MsgData MsgEncode()
		{
			MsgDataMap msgDataMap = new MsgDataMap();
			msgDataMap.PutValue("ID", this.ID);
			msgDataMap.PutValue("Name", this.Name);
			msgDataMap.PutValue("Set", this.Set);
			msgDataMap.PutValue("ModifiedBy", this.ModifiedBy);
			msgDataMap.PutValue("Timestamp", this.Timestamp);
			msgDataMap.PutValue("IsSystemRole", this.IsSystemRole);
			msgDataMap.PutValue("MasterAllFY", this.MasterPermissions.CanAccessAllFiscalYears);
			msgDataMap.PutValue("MasterView", this.MasterPermissions.CanView);
			msgDataMap.PutValue("MasterEdit", this.MasterPermissions.CanEdit);
			msgDataMap.PutValue("VersionAllFY", this.VersionPermissions.CanAccessAllFiscalYears);
			msgDataMap.PutValue("VersionView", this.VersionPermissions.CanView);
			msgDataMap.PutValue("VersionEdit", this.VersionPermissions.CanEdit);
			msgDataMap.PutItem("PermissionArray", this.Permissions.MsgEncode());
			msgDataMap.PutItem("VersionArray", this.Versions.MsgEncode());
			return msgDataMap;
		}

		public void MsgDecode(MsgData data)
		{
			// Clearing first means a non-map input leaves the role at its defaults before the
			// exception is thrown.
			this.Clear();
			if (!(data is MsgDataMap msgDataMap))
				throw new MsgDataTypeException(this.GetType().Name);
			this.ID = msgDataMap.GetValue("ID", this.ID);
			this.Name = msgDataMap.GetValue("Name", this.Name);
			this.Set = msgDataMap.GetValue("Set", this.Set);
			this.ModifiedBy = msgDataMap.GetValue("ModifiedBy", this.ModifiedBy);
			this.Timestamp = msgDataMap.GetValue("Timestamp", this.Timestamp);
			this.IsSystemRole = msgDataMap.GetValue("IsSystemRole", this.IsSystemRole);
			this.MasterPermissions.CanAccessAllFiscalYears = msgDataMap.GetValue("MasterAllFY", this.MasterPermissions.CanAccessAllFiscalYears);
			this.MasterPermissions.CanView = msgDataMap.GetValue("MasterView", this.MasterPermissions.CanView);
			this.MasterPermissions.CanEdit = msgDataMap.GetValue("MasterEdit", this.MasterPermissions.CanEdit);
			this.VersionPermissions.CanAccessAllFiscalYears = msgDataMap.GetValue("VersionAllFY", this.VersionPermissions.CanAccessAllFiscalYears);
			this.VersionPermissions.CanView = msgDataMap.GetValue("VersionView", this.VersionPermissions.CanView);
			this.VersionPermissions.CanEdit = msgDataMap.GetValue("VersionEdit", this.VersionPermissions.CanEdit);
			// Each list is decoded only when its key exists; otherwise it stays empty from Clear.
			if (msgDataMap.ContainsKey("PermissionArray"))
				this.Permissions.MsgDecode(msgDataMap.GetItem("PermissionArray"));
			if (!msgDataMap.ContainsKey("VersionArray"))
				return;
			this.Versions.MsgDecode(msgDataMap.GetItem("VersionArray"));
		}

        /// <summary>
        /// Uses exact, case-sensitive comparison, so an empty list grants nothing.
        /// </summary>
        public bool HasPermission(string key) => this.Permissions.Any(x => x == key);

        /// <summary>
        /// Enabling skips a key that is already present, so this method never adds duplicates.
        /// Disabling removes only the first match, which is the only one unless the decoded list
        /// held repeats.
        /// </summary>
        public void SetPermission(string key, bool enable)
        {
            if (enable)
            {
                if (this.Permissions.Contains(key))
                    return;
                this.Permissions.Add(key);
            }
            else
                this.Permissions.Remove(key);
        }
	}
}
