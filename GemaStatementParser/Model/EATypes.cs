/*
 * Lists EA statement categories; notSet is the fifth and final member.
 */
namespace GemaStatementParser.Model
{
    public enum EATypes
    {
        AllgemeineRechte,
        Tonfilm,
        PhonoVR_BTVR_Online,
        AuslandAR_VR,
        notSet
    }
}
