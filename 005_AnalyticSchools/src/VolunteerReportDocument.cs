/*
 * Adds two volunteer filter flags to an HR report document. Both default to false, along with a
 * landscape page and two standard fonts. The flags are stored in the same map the base class
 * encodes.
 */
using Analytic.Engine;

namespace Analytic.Schools
{
    public class VolunteerReportDocument : HRReportDocument
    {
        private bool _useVolunteerFoundSet = false;
        private bool _activeVolunteersOnly = false;

        public bool UseVolunteerFoundSet
        {
            get { return _useVolunteerFoundSet; }
            set
            {
                _useVolunteerFoundSet = value;
            }
        }

        public bool ActiveVolunteersOnly
        {
            get { return _activeVolunteersOnly; }
            set { 
                _activeVolunteersOnly = value; 
            }
        }
        public VolunteerReportDocument():base()
        {
            SetDefaults();
        }

        public override void Clear()
        {
            base.Clear();
            SetDefaults();
        }

        /// <summary>
        /// Runs on construction, on Clear after the base clears, and at the start of decoding.
        /// </summary>
        private void SetDefaults()
        {
            PageSettings.Landscape = true;

            _useVolunteerFoundSet = false;
            _activeVolunteersOnly = false;
            
            Fonts.Clear();
            Fonts.Add(new FontInfo(StandardFontIDs.Body, "Body Font", StandardFonts.DefaultFont));
            Fonts.Add(new FontInfo(StandardFontIDs.ColumnHeading, "Column Heading Font", StandardFonts.ColumnHeading));
        }

        /// <summary>
        /// Extends the base class's map instead of nesting it, so the base encoding must be a
        /// MsgDataMap. ActiveVolunteersOnly is stored under ActiveOnly.
        /// </summary>
        public override MsgData MsgEncode()
        {
            var map = base.MsgEncode() as MsgDataMap;

            if (map == null)
                throw new MsgDataTypeException(GetType().Name);

            map.PutValue("UseVolunteerFoundSet", _useVolunteerFoundSet);
            map.PutValue("ActiveOnly", _activeVolunteersOnly);

            return map;
        }

        /// <summary>
        /// The base reads the same map, so the two flags are read from its top level after being
        /// reset to false.
        /// </summary>
        public override void MsgDecode(MsgData data)
        {
            this.SetDefaults();

            MsgDataMap msgData = data as MsgDataMap;
            if (msgData == null)
            {
                throw new MsgDataTypeException(this.GetType().Name);
            }

            base.MsgDecode(msgData);
            msgData.GetValue("UseVolunteerFoundSet", ref _useVolunteerFoundSet);
            msgData.GetValue("ActiveOnly", ref _activeVolunteersOnly);
        }
    }
}
