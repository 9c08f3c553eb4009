using Analytic.Engine;

namespace Analytic.Schools {
	public class EmailImportRecord : IMsgEncodable {

		// LastName from the import record.
		public	string			LastName {get; set;} = "";
		// First name from the import record.
		public	string			FirstName {get; set;} = "";
		// Stored last name associated with the EmpID, if there is one
		public	string			StoredLastName {get; set;} = "";
		// Stored first name...
		public	string			StoredFirstName {get; set;} = "";
		// "Last_Name, First_name" from the import record
		public	string			FullName {get {
			if (LastName.Length == 0 && FirstName.Length == 0) {
				return "";
			}
			return LastName + ", " + FirstName;
		}}
		// Stored full name for the Emp ID ("" if this is a mismatch).
		public	string			StoredFullName {get {
			if (StoredLastName.Length == 0 && StoredFirstName.Length == 0) {
				return "";
			}
			return StoredLastName + ", " + StoredFirstName;
		}}

		// Emp ID.
		public	int				EmpID {get; set;}

		// WorkEmail from the import record.
		public	string			WorkEmail {get; set;} = "";

		// Email from the import record.
		public	string			Email {get; set;} = "";

		// WorkEmail previously stored in DB.
		public	string			OldWorkEmail {get; set;} = "";
 
		// Email previously stored in DB.
		public	string			OldEmail {get; set;} = "";

		// Were these new email addresses?
		public	bool			WorkEmailIsNew {get {
								return OldWorkEmail == "" && WorkEmail.Length > 0;
		}}
		public	bool			EmailIsNew {get {
								return OldEmail == "" && Email.Length > 0;
		}}


		// Were these mismatched(existing, but changed) email addresses?
		public	bool			WorkEmailIsUpdated {get {
								return OldWorkEmail != "" && WorkEmail != OldWorkEmail && WorkEmail.Length > 0;
		}}
		public	bool			EmailIsUpdated {get {
								return OldEmail != "" && Email != OldEmail && Email.Length > 0;
		}}

		// Does the Emp ID not match a full name?
		public	bool			IsMismatchedEmp {get {
								return StoredFullName == "";
		}}

		// Does this import have a new or updated email address?
		public	bool			HasMismatchedEmail {get {
			return WorkEmailIsNew || WorkEmailIsUpdated || EmailIsNew || EmailIsUpdated;
		}}

		public	void	Clear() {
			LastName = "";
			FirstName = "";
			StoredLastName = "";
			StoredFirstName = "";
			EmpID = 0;
			WorkEmail = "";
			Email = "";
			OldWorkEmail = "";
			OldEmail = "";
		}

		public	void	MsgDecode(MsgData data) {
			Clear();
		
			if (!(data is MsgDataMap m))
				throw new MsgDataTypeException(GetType().Name);

			LastName = m.GetValue("LastName", LastName);
			FirstName = m.GetValue("FirstName", FirstName);
			StoredLastName = m.GetValue("StoredLastName", StoredLastName);
			StoredFirstName = m.GetValue("StoredFirstName", StoredFirstName);
			EmpID = m.GetValue("EmpID", EmpID);
			WorkEmail = m.GetValue("WorkEmail", WorkEmail);
			Email = m.GetValue("Email", Email);
			OldWorkEmail = m.GetValue("OldWorkEmail", OldWorkEmail);
			OldEmail = m.GetValue("OldEmail", OldEmail);
		}

		public	MsgData	MsgEncode() {
			MsgDataMap	map = new MsgDataMap();

			map.PutValue("LastName", LastName);
			map.PutValue("FirstName", FirstName);
			map.PutValue("StoredLastName", StoredLastName);
			map.PutValue("StoredFirstName", StoredFirstName);
			map.PutValue("EmpID", EmpID);
			map.PutValue("WorkEmail", WorkEmail);
			map.PutValue("Email", Email);
			map.PutValue("OldWorkEmail", OldWorkEmail);
			map.PutValue("OldEmail", OldEmail);
		
			return map;
		}
	}
}
