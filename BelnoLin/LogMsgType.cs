/*
 * Categories for log messages; WorkRegisteredWithSociety.Create uses DataIntegrity.
 */
namespace BelnoLin{
    public enum LogMsgType {
        Internal,
        OntologyContentError,
        DatabaseContentError,
        DataIntegrity,
        DataInput
    }
}
