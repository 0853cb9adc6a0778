using System.Collections.Generic;

using IXRIRIO.CoreObjects;


namespace IXRIRIO.Trovis3730_TV4
{
    /// <summary>
    /// Adjusts parameter flags after upload and validation; each method depends on a fixed item
    /// order.
    /// </summary>
    public class CGlobal
    {
        // This method is called by TDC after the TVs are uploaded
        public static CSimpleActionResult UpdateAfterUpload(IList<ITreeItem> a_data, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            // input parameters
            int dp2Type = a_data[0].intValue;
            int safetyPosConfig = a_data[1].intValue;

            //safety air to open only possible if safety pos config is set to "fix position" and DP2 is configured
            bool enableSafetyAir2OpenParameters = (dp2Type == 3 && safetyPosConfig == 0) ? true : false;

            // Items 4 and 5 are optional; the deviation limit logic runs only when the list has
            // more than 5 items.
            bool enableDevLimit = (a_data.Count > 5);

            //enable/disable acting times parameters
            if (enableSafetyAir2OpenParameters == true)
            {
                // make safety acting times modifiable
                a_data[2].parameterFlags |= TParameterFlags.PF_IS_MODIFYABLE;
                a_data[3].parameterFlags |= TParameterFlags.PF_IS_MODIFYABLE;
                // unhide safety acting times
                a_data[2].parameterFlags &= ~TParameterFlags.PF_IS_HIDDEN;
                a_data[3].parameterFlags &= ~TParameterFlags.PF_IS_HIDDEN;
            }
            else
            {
                // hide safety acting times
                a_data[2].parameterFlags |= TParameterFlags.PF_IS_HIDDEN;
                a_data[3].parameterFlags |= TParameterFlags.PF_IS_HIDDEN;
                // make safety acting times read-only
                a_data[2].parameterFlags &= ~TParameterFlags.PF_IS_MODIFYABLE;
                a_data[3].parameterFlags &= ~TParameterFlags.PF_IS_MODIFYABLE;
            }

            if (enableDevLimit)
            {
                // Values below 36000 clear the mandatory flag and reset items 4 and 5 to 0; larger
                // values make item 4 mandatory and set item 5 to 1.
                if (a_data[4].intValue < 36000)
                {
                    a_data[4].parameterFlags &= ~TParameterFlags.PF_IS_MANDATORY;
                    a_data[4].intValue = 0;
                    a_data[5].intValue = 0;
                }
                else
                {
                    a_data[4].parameterFlags |= TParameterFlags.PF_IS_MANDATORY;
                    a_data[5].intValue = 1;
                }
            }

            return true;
        }

        public static CSimpleActionResult globalValidate(IList<ITreeItem> a_data, IApplicationInfo a_info, IList<IDelayedOperation> a_delayedOperations)
        {
            // input parameters
            int dp2Type = a_data[0].intValue;
            double currentSecPressureValue = a_data[1].doubleValue;
            double secPressureMinLimit = a_data[2].doubleValue;
            double secPressureMaxLimit = a_data[3].doubleValue;
            // 0 and 255 both count as off.
            bool air2openOn = (a_data[4].intValue != 0 && a_data[4].intValue != 255) ? true : false;
            int safetyPosConfig = a_data[6].intValue;

            //current value in range?
            if ( currentSecPressureValue < secPressureMinLimit )
                currentSecPressureValue = secPressureMinLimit;
            if ( currentSecPressureValue > secPressureMaxLimit )
                currentSecPressureValue = secPressureMaxLimit;
            // update paramter
            a_data[1].doubleValue = currentSecPressureValue;

            // if safety air OFF, DP2 exists and safety pos config is 1 set writeable
            if ( air2openOn == false && dp2Type != 0 && safetyPosConfig == 1 )
                a_data[1].parameterFlags |= TParameterFlags.PF_IS_MODIFYABLE | TParameterFlags.PF_IS_MANDATORY;
            else
                a_data[1].parameterFlags &= ~(TParameterFlags.PF_IS_MODIFYABLE | TParameterFlags.PF_IS_MANDATORY);

            // if safety air ON and DP2 exists set mandatory
            if ( air2openOn == true && dp2Type != 0 )
                a_data[5].parameterFlags |= TParameterFlags.PF_IS_MANDATORY;
            else
                a_data[5].parameterFlags &= ~TParameterFlags.PF_IS_MANDATORY;

            //safety acting times only possible if safety air is off and safety pos config is 3
            bool enableSafetyAir2OpenParameters = (air2openOn == false && safetyPosConfig == 3) ? true : false;

            //enable/disable acting times parameters
            if (enableSafetyAir2OpenParameters == true)
            {
                // unhide safety acting times
                a_data[7].parameterFlags |= TParameterFlags.PF_IS_MODIFYABLE;
                a_data[8].parameterFlags |= TParameterFlags.PF_IS_MODIFYABLE;
                a_data[7].parameterFlags &= ~TParameterFlags.PF_IS_HIDDEN;
                a_data[8].parameterFlags &= ~TParameterFlags.PF_IS_HIDDEN;

            }
            else
            {
                // make safety acting times read-only
                a_data[7].parameterFlags &= ~TParameterFlags.PF_IS_MODIFYABLE;
                a_data[8].parameterFlags &= ~TParameterFlags.PF_IS_MODIFYABLE;

                // hide safety acting times
                a_data[7].parameterFlags |= TParameterFlags.PF_IS_HIDDEN;
                a_data[8].parameterFlags |= TParameterFlags.PF_IS_HIDDEN;
            }

            // Item 12 is mandatory only when item 10 is 1 and item 11 is 8.
            if (a_data[10].intValue == 1  && a_data[11].intValue == 8 )
                a_data[12].parameterFlags |= TParameterFlags.PF_IS_MANDATORY;
            else
                a_data[12].parameterFlags &= ~TParameterFlags.PF_IS_MANDATORY;

            return true;
        }
    }
}
