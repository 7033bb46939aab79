/*
 * Maps a numeric device type code, plus a channel count for one code, to a DiverType, and lists
 * the channel names recorded for each DiverType.
 */
namespace Velroren.MONDTS
{
    public class DiverDefinition
    {
        public DiverDefinition()
        {
        }

        /// <summary>
        /// Codes 1, 2 or 3, 4 or 15, 13, 7 or 8, 9, 10 and 16 map directly. The channel count is
        /// read only for code 14, where 1 channel means Flowman, 2 mean Mini and any other count
        /// NULL. Every other code returns NULL, and Micro is never returned.
        /// </summary>
        public static DiverType GetDiverType(int iType, int iNumOfChannel)
        {
            if (iType == 1)
            {
                return DiverType.TD;
            }
            else if (iType == 2 || iType == 3)
            {
                return DiverType.TD_al;
            }
            else if (iType == 4 || iType == 15)
            {
                return DiverType.OTD;
            }
            else if (iType == 13)
            {
                return DiverType.CTD;
            }
            else if (iType == 7 || iType == 8)
            {
                return DiverType.Sewer;
            }
            else if (iType == 9)
            {
                return DiverType.Rainman;
            }
            else if (iType == 10)
            {
                return DiverType.Flowman;
            }
            else if (iType == 14)
            {
                if (iNumOfChannel == 1)
                {
                    return DiverType.Flowman;
                }
                else if (iNumOfChannel == 2)
                {
                    return DiverType.Mini;
                }
                else
                {
                    return DiverType.NULL;
                }
            }
            else if (iType == 16)
            {
                return DiverType.Cera;
            }
            else
            {
                return DiverType.NULL;
            }
        }
        

        /// <summary>
        /// New arrays are built on each call, so a caller can change the result without affecting
        /// later calls. Flowman has the single channel Flowman and TD only Level. OTD and CTD add
        /// Oxygen or Conductivity to Level and Temperature. The other listed types, NULL included,
        /// get Level and Temperature, and unlisted enum values return null.
        /// </summary>
        public static string[] ChannelInDiver(DiverType eDiverType)
        {
            string[] strLevelU = new string[] { "Level", "Temperature" };
            string[] strLevel = new string[] { "Level" };
            string[] strFlow = new string[] { "Flowman" };
            string[] strLevelUC = new string[] { "Level", "Temperature", "Conductivity" };
            string[] strLevelUO = new string[] { "Level", "Temperature", "Oxygen" };
            switch (eDiverType)
            {
                case DiverType.TD:
                    return strLevel;
                case DiverType.TD_al:
                    return strLevelU;
                case DiverType.OTD:
                    return strLevelUO;
                case DiverType.CTD:
                    return strLevelUC;
                case DiverType.Flowman:
                    return strFlow;
                case DiverType.Micro:
                    return strLevelU;
                case DiverType.Mini:
                    return strLevelU;
                case DiverType.Rainman:
                    return strLevelU;
                case DiverType.Sewer:
                    return strLevelU;
                case DiverType.Cera:
                    return strLevelU;
                case DiverType.NULL:
                    return strLevelU;
                default:
                    return null;
            }
        }
    }
}
