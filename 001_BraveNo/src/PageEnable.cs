/*
 * Holds a fixed lookup table that says, for each device generation, which tabs of each of the four
 * main pages are enabled. The constructor fills a 12 by 4 by 10 boolean grid indexed by
 * DeviceGeneration, then Pages, then the tab's position within that page's own enum. GetEnable
 * reads one cell straight back. Everything rests on the enums' integer values, so the enum order
 * and the array sizes must stay in step. The table is built once per instance and is never changed
 * afterward.
 */
namespace BraveNo
{
    public class PageEnable
    {
        /// <summary>
        /// Values serve as the second index of bEnums, so there must be exactly four of them and
        /// they must stay 0 to 3; a fifth page would need the array's middle dimension enlarged.
        /// </summary>
        public enum Pages
        {
            pgConnection = 0,
            pgControlledMode = 1,
            pgStand_alone_mode = 2,
            pgConfiguration = 3
        }
        /// <summary>
        /// Each member's ordinal is its row in bEnums: NONE is 0 and the implicit values run from
        /// CALROREX_A at 1 to ELM4 at 11. Inserting or reordering a member silently shifts which
        /// row a device reads, and a thirteenth member would need the first dimension grown past
        /// 12.
        /// </summary>
        public enum DeviceGeneration
        {
            NONE = 0,
            CALROREX_A,
            CALROREX_B,
            CALROREX_C,
            FLS_C,
            EDS_C,
            LSM_C,
            LSM_3,

            /// <summary>
            /// The blank line above does not break the numbering: FW_DL continues as 8, which is
            /// the row that holds its settings.
            /// </summary>
            FW_DL,
            D_SERIES,
            LSM4,
            ELM4
        }

        /// <summary>
        /// This enum and the three below give the third index for their page. Their member counts
        /// (5, 6, 3 and 10) must not exceed the array's third dimension of 10. GetEnable takes that
        /// index as a plain int, so callers cast the member themselves.
        /// </summary>
        public enum pgConnection
        {
            Interface = 0,
            ManualCmdInput, 
            GeneralCmds,
            ErrorStack,
            FWDownload
        }
        public enum pgControlledMode
        {
            DoMeasurements = 0,
            DoUserMeasurements, 
            Tracking,
            TrackingBufering,
            UserTracking,
            UserTrackingBufering
        }
        public enum pgStand_alone_mode
        {
            AutoStartConfig = 0,
            UserAutoStartConfig,
            DigitalInputConfig
        }
        public enum pgConfiguration
        {
            Characteristic = 0,
            Filter,
            Analog,
            Digital,
            SSI,
            OutputProtocol,
            OffsetGain,
            /// <summary>
            /// DeviceId, NordeniaMode and AdditionalFeatures (indexes 7 to 9) are true only in the
            /// D_SERIES row; every other generation writes false there.
            /// </summary>
            DeviceId,
            NordeniaMode,
            AdditionalFeatures
        }
        /// <summary>
        /// Indexed as [generation, page, tab]. A new bool array is all false, so any cell the
        /// constructor does not write reads as disabled. Examples are [g, 0, 5..9], past the five
        /// connection tabs, and [g, 2, 3..9], past the three stand-alone tabs.
        /// </summary>
        private bool[,,] bEnums = new bool[12, 4, 10];
        public PageEnable()
        {
            this.bEnums.Initialize();
            // NONE row: with no generation identified, only the Interface and ManualCmdInput
            // connection tabs are on, and every other page is fully off.
            this.bEnums[0, 0, 0] = true;
            this.bEnums[0, 0, 1] = true;
            this.bEnums[0, 0, 2] = false;
            this.bEnums[0, 0, 3] = false;
            this.bEnums[0, 0, 4] = false;
            this.bEnums[0, 1, 0] = false;
            this.bEnums[0, 1, 1] = false;
            this.bEnums[0, 1, 2] = false;
            this.bEnums[0, 1, 3] = false;
            this.bEnums[0, 1, 4] = false;
            this.bEnums[0, 1, 5] = false;
            this.bEnums[0, 2, 0] = false;
            this.bEnums[0, 2, 1] = false;
            this.bEnums[0, 2, 2] = false;
            this.bEnums[0, 3, 0] = false;
            this.bEnums[0, 3, 1] = false;
            this.bEnums[0, 3, 2] = false;
            this.bEnums[0, 3, 3] = false;
            this.bEnums[0, 3, 4] = false;
            this.bEnums[0, 3, 5] = false;
            this.bEnums[0, 3, 6] = false;
            this.bEnums[0, 3, 7] = false;
            this.bEnums[0, 3, 8] = false;
            this.bEnums[0, 3, 9] = false;
            // CALROREX_A: the connection page without ErrorStack or FWDownload, and only
            // DoMeasurements, Tracking and TrackingBufering in controlled mode. Stand-alone mode
            // has only AutoStartConfig, and configuration has only Analog and Digital.
            this.bEnums[1, 0, 0] = true;
            this.bEnums[1, 0, 1] = true;
            this.bEnums[1, 0, 2] = true;
            this.bEnums[1, 0, 3] = false;
            this.bEnums[1, 0, 4] = false;
            this.bEnums[1, 1, 0] = true;
            this.bEnums[1, 1, 1] = false;
            this.bEnums[1, 1, 2] = true;
            this.bEnums[1, 1, 3] = true;
            this.bEnums[1, 1, 4] = false;
            this.bEnums[1, 1, 5] = false;
            this.bEnums[1, 2, 0] = true;
            this.bEnums[1, 2, 1] = false;
            this.bEnums[1, 2, 2] = false;
            this.bEnums[1, 3, 0] = false;
            this.bEnums[1, 3, 1] = false;
            this.bEnums[1, 3, 2] = true;
            this.bEnums[1, 3, 3] = true;
            this.bEnums[1, 3, 4] = false;
            this.bEnums[1, 3, 5] = false;
            this.bEnums[1, 3, 6] = false;
            this.bEnums[1, 3, 7] = false;
            this.bEnums[1, 3, 8] = false;
            this.bEnums[1, 3, 9] = false;
            // CALROREX_B keeps CALROREX_A's connection tabs and adds all six controlled-mode tabs,
            // DigitalInputConfig, and OutputProtocol plus OffsetGain.
            this.bEnums[2, 0, 0] = true;
            this.bEnums[2, 0, 1] = true;
            this.bEnums[2, 0, 2] = true;
            this.bEnums[2, 0, 3] = false;
            this.bEnums[2, 0, 4] = false;
            this.bEnums[2, 1, 0] = true;
            this.bEnums[2, 1, 1] = true;
            this.bEnums[2, 1, 2] = true;
            this.bEnums[2, 1, 3] = true;
            this.bEnums[2, 1, 4] = true;
            this.bEnums[2, 1, 5] = true;
            this.bEnums[2, 2, 0] = true;
            this.bEnums[2, 2, 1] = false;
            this.bEnums[2, 2, 2] = true;
            this.bEnums[2, 3, 0] = false;
            this.bEnums[2, 3, 1] = false;
            this.bEnums[2, 3, 2] = true;
            this.bEnums[2, 3, 3] = true;
            this.bEnums[2, 3, 4] = false;
            this.bEnums[2, 3, 5] = true;
            this.bEnums[2, 3, 6] = true;
            this.bEnums[2, 3, 7] = false;
            this.bEnums[2, 3, 8] = false;
            this.bEnums[2, 3, 9] = false;
            // CALROREX_C is the first row to turn on FWDownload ([3, 0, 4]). It enables every
            // stand-alone tab and adds Characteristic and Filter; of the first seven configuration
            // tabs only SSI stays off.
            this.bEnums[3, 0, 0] = true;
            this.bEnums[3, 0, 1] = true;
            this.bEnums[3, 0, 2] = true;
            this.bEnums[3, 0, 3] = false;
            this.bEnums[3, 0, 4] = true;
            this.bEnums[3, 1, 0] = true;
            this.bEnums[3, 1, 1] = true;
            this.bEnums[3, 1, 2] = true;
            this.bEnums[3, 1, 3] = true;
            this.bEnums[3, 1, 4] = true;
            this.bEnums[3, 1, 5] = true;
            this.bEnums[3, 2, 0] = true;
            this.bEnums[3, 2, 1] = true;
            this.bEnums[3, 2, 2] = true;
            this.bEnums[3, 3, 0] = true;
            this.bEnums[3, 3, 1] = true;
            this.bEnums[3, 3, 2] = true;
            this.bEnums[3, 3, 3] = true;
            this.bEnums[3, 3, 4] = false;
            this.bEnums[3, 3, 5] = true;
            this.bEnums[3, 3, 6] = true;
            this.bEnums[3, 3, 7] = false;
            this.bEnums[3, 3, 8] = false;
            this.bEnums[3, 3, 9] = false;
            // FLS_C (4) gets the FWDownload tab on the connection page, which the CALROREX rows do not.
            this.bEnums[4, 0, 0] = true;
            this.bEnums[4, 0, 1] = true;
            this.bEnums[4, 0, 2] = true;
            this.bEnums[4, 0, 3] = true;
            this.bEnums[4, 0, 4] = true;
            this.bEnums[4, 1, 0] = true;
            this.bEnums[4, 1, 1] = true;
            this.bEnums[4, 1, 2] = true;
            this.bEnums[4, 1, 3] = true;
            this.bEnums[4, 1, 4] = true;
            this.bEnums[4, 1, 5] = true;
            this.bEnums[4, 2, 0] = true;
            this.bEnums[4, 2, 1] = true;
            this.bEnums[4, 2, 2] = true;
            this.bEnums[4, 3, 0] = true;
            this.bEnums[4, 3, 1] = true;
            this.bEnums[4, 3, 2] = true;
            this.bEnums[4, 3, 3] = true;
            // Compared with CALROREX_C, FLS_C also enables ErrorStack and this SSI cell, so it
            // gets all of the first seven configuration tabs.
            this.bEnums[4, 3, 4] = true;
            this.bEnums[4, 3, 5] = true;
            this.bEnums[4, 3, 6] = true;
            this.bEnums[4, 3, 7] = false;
            this.bEnums[4, 3, 8] = false;
            this.bEnums[4, 3, 9] = false;
            // EDS_C matches CALROREX_A on the controlled, stand-alone and configuration pages, but
            // it enables all five connection tabs, ErrorStack included.
            this.bEnums[5, 0, 0] = true;
            this.bEnums[5, 0, 1] = true;
            this.bEnums[5, 0, 2] = true;
            this.bEnums[5, 0, 3] = true;
            this.bEnums[5, 0, 4] = true;             
            this.bEnums[5, 1, 0] = true;
            this.bEnums[5, 1, 1] = false;
            this.bEnums[5, 1, 2] = true;
            this.bEnums[5, 1, 3] = true;
            this.bEnums[5, 1, 4] = false;
            this.bEnums[5, 1, 5] = false;
            this.bEnums[5, 2, 0] = true;
            this.bEnums[5, 2, 1] = false;
            this.bEnums[5, 2, 2] = false;
            this.bEnums[5, 3, 0] = false;
            this.bEnums[5, 3, 1] = false;
            this.bEnums[5, 3, 2] = true;
            this.bEnums[5, 3, 3] = true;
            this.bEnums[5, 3, 4] = false;
            this.bEnums[5, 3, 5] = false;
            this.bEnums[5, 3, 6] = false;
            this.bEnums[5, 3, 7] = false;
            this.bEnums[5, 3, 8] = false;
            this.bEnums[5, 3, 9] = false;
            // LSM_C exposes only the connection page, without ErrorStack; every controlled,
            // stand-alone and configuration tab is off.
            this.bEnums[6, 0, 0] = true;
            this.bEnums[6, 0, 1] = true;
            this.bEnums[6, 0, 2] = true;
            this.bEnums[6, 0, 3] = false;
            this.bEnums[6, 0, 4] = true; 
            this.bEnums[6, 1, 0] = false;
            this.bEnums[6, 1, 1] = false;
            this.bEnums[6, 1, 2] = false;
            this.bEnums[6, 1, 3] = false;
            this.bEnums[6, 1, 4] = false;
            this.bEnums[6, 1, 5] = false;
            this.bEnums[6, 2, 0] = false;
            this.bEnums[6, 2, 1] = false;
            this.bEnums[6, 2, 2] = false;
            this.bEnums[6, 3, 0] = false;
            this.bEnums[6, 3, 1] = false;
            this.bEnums[6, 3, 2] = false;
            this.bEnums[6, 3, 3] = false;
            this.bEnums[6, 3, 4] = false;
            this.bEnums[6, 3, 5] = false;
            this.bEnums[6, 3, 6] = false;
            this.bEnums[6, 3, 7] = false;
            this.bEnums[6, 3, 8] = false;
            this.bEnums[6, 3, 9] = false;
            // LSM_3 has the same connection tabs as LSM_C and adds only DoMeasurements and
            // Tracking on the controlled page.
            this.bEnums[7, 0, 0] = true;
            this.bEnums[7, 0, 1] = true;
            this.bEnums[7, 0, 2] = true;
            this.bEnums[7, 0, 3] = false;
            this.bEnums[7, 0, 4] = true;             
            this.bEnums[7, 1, 0] = true;
            this.bEnums[7, 1, 1] = false;
            this.bEnums[7, 1, 2] = true;
            this.bEnums[7, 1, 3] = false;
            this.bEnums[7, 1, 4] = false;
            this.bEnums[7, 1, 5] = false;
            this.bEnums[7, 2, 0] = false;
            this.bEnums[7, 2, 1] = false;
            this.bEnums[7, 2, 2] = false;
            this.bEnums[7, 3, 0] = false;
            this.bEnums[7, 3, 1] = false;
            this.bEnums[7, 3, 2] = false;
            this.bEnums[7, 3, 3] = false;
            this.bEnums[7, 3, 4] = false;
            this.bEnums[7, 3, 5] = false;
            this.bEnums[7, 3, 6] = false;
            this.bEnums[7, 3, 7] = false;
            this.bEnums[7, 3, 8] = false;
            this.bEnums[7, 3, 9] = false;
            // FW_DL enables nothing but the FWDownload connection tab, so even Interface is off
            // for it.
            this.bEnums[8, 0, 0] = false;
            this.bEnums[8, 0, 1] = false;
            this.bEnums[8, 0, 2] = false;
            this.bEnums[8, 0, 3] = false;
            this.bEnums[8, 0, 4] = true; 
            
            this.bEnums[8, 1, 0] = false;
            this.bEnums[8, 1, 1] = false;
            this.bEnums[8, 1, 2] = false;
            this.bEnums[8, 1, 3] = false;
            this.bEnums[8, 1, 4] = false;
            this.bEnums[8, 1, 5] = false;
            this.bEnums[8, 2, 0] = false;
            this.bEnums[8, 2, 1] = false;
            this.bEnums[8, 2, 2] = false;
            this.bEnums[8, 3, 0] = false;
            this.bEnums[8, 3, 1] = false;
            this.bEnums[8, 3, 2] = false;
            this.bEnums[8, 3, 3] = false;
            this.bEnums[8, 3, 4] = false;
            this.bEnums[8, 3, 5] = false;
            this.bEnums[8, 3, 6] = false;
            this.bEnums[8, 3, 7] = false;
            this.bEnums[8, 3, 8] = false;
            this.bEnums[8, 3, 9] = false;
            // D_SERIES (9) is the only generation with every cell true, including DeviceId,
            // NordeniaMode and AdditionalFeatures.
            this.bEnums[9, 0, 0] = true;
            this.bEnums[9, 0, 1] = true;
            this.bEnums[9, 0, 2] = true;
            this.bEnums[9, 0, 3] = true;
            this.bEnums[9, 0, 4] = true; 
            this.bEnums[9, 1, 0] = true;
            this.bEnums[9, 1, 1] = true;
            this.bEnums[9, 1, 2] = true;
            this.bEnums[9, 1, 3] = true;
            this.bEnums[9, 1, 4] = true;
            this.bEnums[9, 1, 5] = true;
            this.bEnums[9, 2, 0] = true;
            this.bEnums[9, 2, 1] = true;
            this.bEnums[9, 2, 2] = true;
            this.bEnums[9, 3, 0] = true;
            this.bEnums[9, 3, 1] = true;
            this.bEnums[9, 3, 2] = true;
            this.bEnums[9, 3, 3] = true;
            this.bEnums[9, 3, 4] = true;
            this.bEnums[9, 3, 5] = true;
            this.bEnums[9, 3, 6] = true;
            this.bEnums[9, 3, 7] = true;
            this.bEnums[9, 3, 8] = true;
            this.bEnums[9, 3, 9] = true;
            // LSM4 drops GeneralCmds and ErrorStack from the connection page but keeps FWDownload.
            // Like LSM_3, it has only DoMeasurements and Tracking among the controlled-mode tabs.
            this.bEnums[10, 0, 0] = true;
            this.bEnums[10, 0, 1] = true;
            this.bEnums[10, 0, 2] = false;
            this.bEnums[10, 0, 3] = false;
            this.bEnums[10, 0, 4] = true; 
             
            this.bEnums[10, 1, 0] = true;
            this.bEnums[10, 1, 1] = false;
            this.bEnums[10, 1, 2] = true;
            this.bEnums[10, 1, 3] = false;
            this.bEnums[10, 1, 4] = false;
            this.bEnums[10, 1, 5] = false;
            this.bEnums[10, 2, 0] = false;
            this.bEnums[10, 2, 1] = false;
            this.bEnums[10, 2, 2] = false;
            this.bEnums[10, 3, 0] = false;
            this.bEnums[10, 3, 1] = false;
            this.bEnums[10, 3, 2] = false;
            this.bEnums[10, 3, 3] = false;
            this.bEnums[10, 3, 4] = false;
            this.bEnums[10, 3, 5] = false;
            this.bEnums[10, 3, 6] = false;
            this.bEnums[10, 3, 7] = false;
            this.bEnums[10, 3, 8] = false;
            this.bEnums[10, 3, 9] = false;
            
            // ELM4 is set cell for cell the same as LSM4 above, so both generations show identical
            // tabs, yet the rows are separate and changing one does not change the other.
            this.bEnums[11, 0, 0] = true;
            this.bEnums[11, 0, 1] = true;
            this.bEnums[11, 0, 2] = false;
            this.bEnums[11, 0, 3] = false;
            this.bEnums[11, 0, 4] = true;

            this.bEnums[11, 1, 0] = true;
            this.bEnums[11, 1, 1] = false;
            this.bEnums[11, 1, 2] = true;
            this.bEnums[11, 1, 3] = false;
            this.bEnums[11, 1, 4] = false;
            this.bEnums[11, 1, 5] = false;
            this.bEnums[11, 2, 0] = false;
            this.bEnums[11, 2, 1] = false;
            this.bEnums[11, 2, 2] = false;
            this.bEnums[11, 3, 0] = false;
            this.bEnums[11, 3, 1] = false;
            this.bEnums[11, 3, 2] = false;
            this.bEnums[11, 3, 3] = false;
            this.bEnums[11, 3, 4] = false;
            this.bEnums[11, 3, 5] = false;
            this.bEnums[11, 3, 6] = false;
            this.bEnums[11, 3, 7] = false;
            this.bEnums[11, 3, 8] = false;
            this.bEnums[11, 3, 9] = false;
        }
        /// <summary>
        /// Reads the cell directly with no range check. Example: GetEnable(DeviceGeneration.FLS_C,
        /// Pages.pgConnection, (int)pgConnection.FWDownload) reads [4, 0, 4] and returns true,
        /// while the same call for CALROREX_A reads [1, 0, 4] and returns false. An iPage from 5 to
        /// 9 on the connection page lands on an unwritten cell and returns false. An iPage of 10 or
        /// more, a negative one, or a cast enum value outside 0 to 11 or 0 to 3 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public bool GetEnable(DeviceGeneration dg, Pages p, int iPage)
        {            
            return bEnums[(int)(dg),(int)(p),(int)(iPage)];
        } 
    }
}
