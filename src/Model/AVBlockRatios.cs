/*
 * Lists AV block ratio options: -1 marks an invalid value and the rest count up from zero.
 */
namespace VS2ThemeEditor.Model
{
    public enum AVBlockRatios
    {
        AVBLOCKRATIO_INVALID = -1,
        AVBLOCKRATIO1_5TO4,
        AVBLOCKRATIO1_4TO3,
        AVBLOCKRATIO1_3TO2,
        AVBLOCKRATIO2_4TO3,
        AVBLOCKRATIO2_4TO3_3TO2,
        AVBLOCKRATIO2_2TO1
    }
}
