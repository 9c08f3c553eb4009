/*
 * Reads, writes and compares the routing header of a Msg. The header has three enum parts, Sys, RS
 * and Trans, plus an optional subsystem ID. Writers store the enums as ints under the keys "Sys",
 * "RS" and "Trans" in the message's data map, with a readable "##desc" text, and store the
 * subsystem ID under "SubsystemID". The Msg constructor reads those same keys back, so writers and
 * reader must keep the key names in step. HasHeader and MatchesHeader compare only the three enum
 * parts and never the subsystem ID.
 */
using System;
using Analytic.Engine;

namespace Analytic.Schools
{
    public class MsgHeader
    {
        public MsgSys Sys
        {
            get
            {
                return this._sys;
            }

            set
            {
                this._sys = value;
            }
        }

        public MsgRS RS
        {
            get
            {
                return this._rs;
            }

            set
            {
                this._rs = value;
            }
        }

        public MsgTrans Trans
        {
            get
            {
                return this._trans;
            }

            set
            {
                this._trans = value;
            }
        }

        public string SubsystemID
        {
            get
            {
                return this._subsystemID;
            }

            set
            {
                this._subsystemID = value;
            }
        }
        private MsgSys _sys;
        private MsgRS _rs;
        private MsgTrans _trans;
        /// <summary>
        /// Initialized here so a header built by the three-argument constructor, or read from a
        /// message without the key, still has a non-null subsystem ID.
        /// </summary>
        private string _subsystemID = "";

        public MsgHeader( MsgSys sys, MsgRS rs, MsgTrans trans )
        {
            this.Sys = sys;
            this.RS = rs;
            this.Trans = trans;
        }

        public MsgHeader( MsgSys sys, MsgRS rs, MsgTrans trans, string subsystemID )
        {
            this.Sys = sys;
            this.RS = rs;
            this.Trans = trans;
            this.SubsystemID = subsystemID;
        }

        /// <summary>
        /// Any missing enum key falls back to 0, which is then cast to the enum. A missing
        /// "SubsystemID" falls back to the current value, which Clear does not touch. The casts
        /// assume the stored values are ints matching the enum codes.
        /// </summary>
        public MsgHeader( Msg msg )
        {
            this.Clear();
            this.Sys = (MsgSys)msg.MessageData.GetValue( "Sys", 0 );
            this.RS = (MsgRS)msg.MessageData.GetValue( "RS", 0 );
            this.Trans = (MsgTrans)msg.MessageData.GetValue( "Trans", 0 );
            this.SubsystemID = msg.MessageData.GetValue( "SubsystemID", this.SubsystemID );
        }

        public static void WriteMsgHeader( Msg msg, MsgSys sys, MsgRS rs, MsgTrans trans )
        {
            MsgHeader.WriteMsgHeader( msg.MessageData, sys, rs, trans );
        }

        /// <summary>
        /// The enums are stored as ints so the Msg constructor can cast them back. "##desc" holds
        /// the same three parts as "sys, rs, trans" text, and no method in this class reads it.
        /// </summary>
        public static void WriteMsgHeader( MsgDataMap map, MsgSys sys, MsgRS rs, MsgTrans trans )
        {
            map.PutValue( "Sys", (int)sys );
            map.PutValue( "RS", (int)rs );
            map.PutValue( "Trans", (int)trans );
            map.PutValue( "##desc", string.Format( "{0}, {1}, {2}", sys, rs, trans ) );
        }

        public static void WriteMsgSubsystemID( Msg msg, string subsystemID )
        {
            msg.MessageData.PutValue( "SubsystemID", subsystemID );
        }
        
        public static void WriteMsgHeader( Msg msg, MsgSys sys, MsgRS rs, MsgTrans trans, string subsystemID )
        {
            MsgHeader.WriteMsgHeader( msg, sys, rs, trans );
            MsgHeader.WriteMsgSubsystemID( msg, subsystemID );
        }

        /// <summary>
        /// Copies all four parts of a header, subsystem ID included, into the message.
        /// </summary>
        public static void WriteMsgHeader( Msg msg, MsgHeader header )
        {
            MsgHeader.WriteMsgHeader( msg, header.Sys, header.RS, header.Trans, header.SubsystemID );
        }

        /// <summary>
        /// Rebuilds a header from the message and matches Sys, RS and Trans only. A message with
        /// none of the keys compares as three zero values.
        /// </summary>
        public static bool HasHeader( Msg msg, MsgSys sys, MsgRS rs, MsgTrans trans )
        {
            MsgHeader compare = new MsgHeader( msg );
            return compare.MatchesHeader( sys, rs, trans );
        }

        public static bool HasHeader( Msg msg, MsgHeader header )
        {
            MsgHeader compare = new MsgHeader( msg );
            return compare.MatchesHeader( header );
        }

        /// <summary>
        /// "##invalid" is the fallback handed to GetValue, so getting it back is treated as no
        /// usable ID. The compare ignores case: for example, "ABC" matches "abc".
        /// </summary>
        public static bool HasSubsystemID( Msg msg, string subsystemID )
        {
            if( !msg.MessageData.ContainsKey( "SubsystemID" ) )
            {
                return false;
            }

            string currentID = msg.MessageData.GetValue( "SubsystemID", "##invalid" );

            if( currentID == "##invalid" )
            {
                return false;
            }

            return ( String.Compare( currentID, subsystemID, true ) == 0 );
        }

        /// <summary>
        /// Unlike the single-ID overload, this match is case-sensitive, so "ABC" does not match
        /// "abc". An empty array returns false.
        /// </summary>
        public static bool HasSubsystemID( Msg msg, string[] possibleSubsystemIDs )
        {
            if( !msg.MessageData.ContainsKey( "SubsystemID" ) )
            {
                return false;
            }

            string currentID = msg.MessageData.GetValue( "SubsystemID", "##invalid" );

            if( currentID == "##invalid" )
            {
                return false;
            }

            foreach( string id in possibleSubsystemIDs )
            {
                if( currentID == id )
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Lists the three enum parts only and leaves the subsystem ID out.
        /// </summary>
        public override string ToString()
        {
            return String.Format( "{0}, {1}, {2}", this.Sys, this.RS, this.Trans );
        }

        /// <summary>
        /// Compares the enum parts only and ignores SubsystemID.
        /// </summary>
        public bool MatchesHeader( MsgSys sys, MsgRS rs, MsgTrans trans )
        {
            return ( this.Sys == sys && this.RS == rs && this.Trans == trans );
        }

        public bool MatchesHeader( MsgHeader header )
        {
            return this.MatchesHeader( header.Sys, header.RS, header.Trans );
        }

        /// <summary>
        /// Resets the three enum parts to Null, Null and NoOp but leaves SubsystemID as it was.
        /// </summary>
        public void Clear()
        {
            this.Sys = MsgSys.Null;
            this.RS = MsgRS.Null;
            this.Trans = MsgTrans.NoOp;
        }
    }
}
