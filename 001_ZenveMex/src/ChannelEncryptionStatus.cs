/*
 * Encryption states the status bar sets from a graph's channel status.
 */
namespace ZenveMex
{
    public enum ChannelEncryptionStatus
    {
        None,
        Free,
        Crypted,
        KeyPresent
    }
}
