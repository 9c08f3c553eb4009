/*
 * Holds a contact address with phones, email, notes and an audit timestamp and user, plus two
 * derived display strings, and round-trips every stored field through a message map. The
 * constructor, Clear and MsgDecode share one reset path, so a decoded object starts from cleared
 * values before any key is read.
 */
using System;

namespace Analytic.Schools
{
    public class Address: Analytic.Engine.IMsgEncodable
    {
        // Properties ------------------------------------------------
        // 
        /// <summary>
        /// IsDefault
        /// </summary>
        public bool IsDefault { get; set; }


        /// <summary>
        /// IsActive
        /// </summary>
        public bool IsActive { get; set; }


        /// <summary>
        /// Type
        /// </summary>
        public string Type { get; set; } = "";


        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; } = "";


        /// <summary>
        /// StreetAddress
        /// </summary>
        public string StreetAddress { get; set; } = "";


        /// <summary>
        /// City
        /// </summary>
        public string City { get; set; } = "";


        /// <summary>
        /// State
        /// </summary>
        public string State { get; set; } = "";

        /// <summary>
        /// Zip
        /// </summary>
        public string Zip { get; set; } = "";

        /// <summary>
        /// Phone
        /// </summary>
        public string Phone { get; set; } = "";


        /// <summary>
        /// CellPhone
        /// </summary>
        public string CellPhone { get; set; } = "";


        /// <summary>
        /// Email
        /// </summary>
        public string Email { get; set; } = "";


        /// <summary>
        /// Fax
        /// </summary>
        public string Fax { get; set; } = "";


        /// <summary>
        /// Notes
        /// </summary>
        public string Notes { get; set; } = "";


        /// <summary>
        /// TimeStamp
        /// </summary>
        public DateTime Timestamp { get; set; }


        /// <summary>
        /// UserID
        /// </summary>
        public string UserID { get; set; } = "";


        /// <summary>
        /// CityStateZip
        /// </summary>
        public string CityStateZip
        {
            get
            {
                // The comma and the space are inserted as soon as any one part is set: City
                // "Springfield", State "IL", Zip "62701" gives "Springfield, IL 62701", and only
                // all three empty gives an empty string.
                if (City != "" || State != "" || Zip != "")
                    return City + ", " + State + " " + Zip;
                
                return "";
            }
        }


        /// <summary>
        /// SingleLineString
        /// </summary>
        public string SingleLineString
        {
            get
            {
                // Builds up from the street line, adding a separator only when something already
                // precedes it, so missing parts leave no leading separator: an empty street and
                // city with State "IL" and Zip "62701" give "IL 62701".
                string result = StreetAddress;
                if (City != "") 
                { 
                    if (result != "") result += ", "; 
                    result += City;
                }
                if (State != "")
                {
                    if (result != "") result += ", ";
                    result += State;
                }
                if (Zip != "")
                {
                    // Zip follows with a space rather than a comma, as in "1 Main St, Springfield,
                    // IL 62701".
                    if (result != "") result += " ";
                    result += Zip;
                }

                return result;
            }
        }


        // Constructors ----------------------------------------------
        //
        /// <summary>
        /// default constructor
        /// </summary>
        public Address() 
        {
            // Timestamp has no inline initializer, so this call is what sets it to
            // StandardValues.DefaultDate on construction.
            Clear();
        }


        // Methods ---------------------------------------------------
        // 
        /// <summary>
        /// Clear the address
        /// </summary>
        public void Clear()
        {
            IsActive = false;
            IsDefault = false;
            Type = "";
            Name = "";
            StreetAddress = "";
            City = "";
            State = "";
            Zip = "";
            Phone = "";
            CellPhone = "";
            Email = "";
            Fax = "";
            // Resets to the shared StandardValues.DefaultDate rather than to DateTime's own
            // default.
            Timestamp = StandardValues.DefaultDate;
            UserID = "";
            Notes = "";
        }


        /// <summary>
        /// MsgEncode
        /// </summary>
        /// <returns></returns>
        public Engine.MsgData MsgEncode()
        {
            // Each key string here is the name MsgDecode reads back, so the two lists must stay in
            // step; CityStateZip and SingleLineString are computed and therefore not stored.
            Engine.MsgDataMap map = new Engine.MsgDataMap();
            map.PutValue("IsDefault", IsDefault);
            map.PutValue("IsActive", IsActive);
            map.PutValue("Type", Type);
            map.PutValue("Name", Name);
            map.PutValue("StreetAddress", StreetAddress);
            map.PutValue("City", City);
            map.PutValue("State", State);
            map.PutValue("Zip", Zip);
            map.PutValue("Phone", Phone);
            map.PutValue("CellPhone", CellPhone);
            map.PutValue("Email", Email);
            map.PutValue("Fax", Fax);
            map.PutValue("Notes", Notes);
            map.PutValue("Timestamp", Timestamp);
            map.PutValue("UserID", UserID);
            return map;
        }


        /// <summary>
        /// MsgDecode
        /// </summary>
        /// <param name="data"></param>
        /// <exception cref="Engine.MsgDataTypeException">Thrown if data is not MsgDataMap</exception>
        public void MsgDecode(Engine.MsgData data)
        {
            // Because Clear runs first, each fallback passed below is a cleared value, not
            // whatever the object held before the call; the type check comes after it, so a
            // non-map input still leaves the address cleared when the exception is thrown.
            Clear();
            if (data as Engine.MsgDataMap is not Engine.MsgDataMap map)
                throw new Engine.MsgDataTypeException(GetType().Name);
            
            IsDefault = map.GetValue("IsDefault", IsDefault);
            IsActive = map.GetValue("IsActive", IsActive);
            Type = map.GetValue("Type", Type);
            Name = map.GetValue("Name", Name);
            StreetAddress = map.GetValue("StreetAddress", StreetAddress);
            City = map.GetValue("City", City);
            State = map.GetValue("State", State);
            Zip = map.GetValue("Zip", Zip);
            Phone = map.GetValue("Phone", Phone);
            CellPhone = map.GetValue("CellPhone", CellPhone);
            Email = map.GetValue("Email", Email);
            Fax = map.GetValue("Fax", Fax);
            Notes = map.GetValue("Notes", Notes);
            Timestamp = map.GetValue("Timestamp", Timestamp);
            UserID = map.GetValue("UserID", UserID);
        }
    }
}
