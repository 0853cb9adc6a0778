/*
 * Carries a set of trigger and timing settings across firmware thresholds 144 and 150, adjusting
 * values the target firmware does not accept. The caller constructs it with the current firmware
 * number, assigns the properties, calls convertToVersion and then reads the properties back. A
 * downward step across 150 also needs the status array to be assigned. Each threshold has an Up
 * step and a Down step, and any failing step makes convertToVersion return false.
 */
namespace IXRIRIO.Trovis3730_TV4
{
    class CFirmwareConverter
    {
        /// <summary>
        /// Updated only after a fully successful conversion. A failure keeps the old version even
        /// though earlier steps may already have changed settings.
        /// </summary>
        private int m_nCurrentVersion = 0;
        private int m_nTriggerAuswahl;
        private int m_nWartezeitNachSprung;
        private int m_nAbtastzeitSprungPST;
        private int m_nPreTriggerZeit;
        private int m_nAbtastzeitDatenlogger;
        private int m_nRampenzeitSteigend;
        private int m_nRampenzeitFallend;
        private int m_nNachlaufzeit;
        private int[] m_nStatusKlassifikationen;

        public CFirmwareConverter(int a_nCurrentVersion)
        {
            m_nCurrentVersion = a_nCurrentVersion;
        }

        public bool convertToVersion(int a_nNewVersion)
        {
            bool returnValue = true;

            // Down steps run 150 before 144, and up steps run 144 before 150, so changes chain:
            // trigger 4 becomes 128 going below 150, and then 0 going below 144.
            if (m_nCurrentVersion > a_nNewVersion)
            {
                if (m_nCurrentVersion >= 150 && a_nNewVersion < 150)
                    returnValue &= convertVersion150Down();
                if (m_nCurrentVersion >= 144 && a_nNewVersion < 144)
                    returnValue &= convertVersion144Down();
            }
            else
            {
                // Equal versions land here but match neither condition, so nothing changes and
                // true is returned.
                if (m_nCurrentVersion < 144 && a_nNewVersion >= 144)
                    returnValue &= convertVersion144Up();
                if (m_nCurrentVersion < 150 && a_nNewVersion >= 150)
                    returnValue &= convertVersion150Up();
            }

            if (returnValue == true)
                m_nCurrentVersion = a_nNewVersion;

            return returnValue;
        }

        public int triggerAuswahl { get { return m_nTriggerAuswahl; } set { m_nTriggerAuswahl = value; } }
        public int wartezeitNachSprung { get { return m_nWartezeitNachSprung; } set { m_nWartezeitNachSprung = value; } }
        public int abtastzeitSprungPST { get { return m_nAbtastzeitSprungPST; } set { m_nAbtastzeitSprungPST = value; } }
        public int preTriggerZeit { get { return m_nPreTriggerZeit; } set { m_nPreTriggerZeit = value; } }
        public int abtastzeitDatenlogger { get { return m_nAbtastzeitDatenlogger; } set { m_nAbtastzeitDatenlogger = value; } }
        public int rampenzeitSteigend { get { return m_nRampenzeitSteigend; } set { m_nRampenzeitSteigend = value; } }
        public int rampenzeitFallend { get { return m_nRampenzeitFallend; } set { m_nRampenzeitFallend = value; } }
        public int nachlaufzeit { get { return m_nNachlaufzeit; } set { m_nNachlaufzeit = value; } }
        /// <summary>
        /// The setter keeps the caller's array reference, so convertVersion150Down edits the
        /// caller's array in place.
        /// </summary>
        public int[] statusKlassifikationen { get { return m_nStatusKlassifikationen; } set { m_nStatusKlassifikationen = value; } }

        /// <summary>
        /// Maps trigger codes 0, 1 and 2 to 128, 1 and 129; any other code fails and is left
        /// unchanged.
        /// </summary>
        private bool convertVersion144Up()
        {
            switch (m_nTriggerAuswahl)
            {
                case 0:
                    m_nTriggerAuswahl = 128;
                    break;
                case 1:
                    m_nTriggerAuswahl = 1;
                    break;
                case 2:
                    m_nTriggerAuswahl = 129;
                    break;
                default:
                    return false;
            }
            return true;
        }


        /// <summary>
        /// Reverses the up step, except that 129, 64, 32, 16 and 8 all fold into 2, so the
        /// distinction between them is lost.
        /// </summary>
        private bool convertVersion144Down()
        {
            switch (m_nTriggerAuswahl)
            {
                case 128:
                    m_nTriggerAuswahl = 0;
                    break;
                case 1:
                    m_nTriggerAuswahl = 1;
                    break;
                case 129:
                case 64:
                case 32:
                case 16:
                case 8:
                    m_nTriggerAuswahl = 2;
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Only enforces a minimum of 1 for m_nNachlaufzeit and never fails.
        /// </summary>
        private bool convertVersion150Up()
        {
            // neuer Parameter:
            if (m_nNachlaufzeit < 1)
                m_nNachlaufzeit = 1;

            return true;
        }

        private bool convertVersion150Down()
        {
            if (m_nTriggerAuswahl == 4)
                m_nTriggerAuswahl = 128;
            // 20ms<=WartezeitNachSprung<=1000ms
            if (m_nWartezeitNachSprung < 20)
                m_nWartezeitNachSprung = 20;
            if (m_nWartezeitNachSprung > 1000)
                m_nWartezeitNachSprung = 1000;

            // AbtastzeitSprungPST<=300ms
            if (m_nAbtastzeitSprungPST > 300)
                m_nAbtastzeitSprungPST = 300;

            // Caps the pre-trigger time at about 33.3 times the data logger sample time,
            // truncated; a sample time of 3 gives 99, because 99.999999999 is truncated.
            int temp = (int)(33.333333333 * m_nAbtastzeitDatenlogger);
            if (m_nPreTriggerZeit > temp)
                m_nPreTriggerZeit = temp;

            // RampenzeitSteigend<=1000ms
            if (m_nRampenzeitSteigend > 1000)
                m_nRampenzeitSteigend = 1000;

            // RampenzeitFallend<=1000ms
            if (m_nRampenzeitFallend > 1000)
                m_nRampenzeitFallend = 1000;

            // StatuskklassifikationX=TRIGGER_PERMANENT_OK -> TRIGGER_DONT_CARE
            for (int i = 0; i < m_nStatusKlassifikationen.Length; i++)
            {
                // Requires the status array to be assigned, since a null array throws when its
                // length is read.
                if (m_nStatusKlassifikationen[i] == 4)
                    m_nStatusKlassifikationen[i] = 1;
            }

            return true;
        }
    } // End class CFirmwareConverter
}
