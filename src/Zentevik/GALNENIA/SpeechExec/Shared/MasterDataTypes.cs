/*
 * Enumerates master data field slots: one ID, nine labels, five integers and five date-time
 * fields, numbered 1 to 20 in that order.
 */
using Zentevik.GALNENIA.SpeechExec.Shared;


namespace Zentevik.GALNENIA.SpeechExec.Shared
{
    /// <summary>
    /// MasterDataTypes -- valid master data types
    /// </summary>
    public enum MasterDataTypes
    {
        #region Values

        /// <summary>
        /// Unassigned is 0, the value an unset field holds.
        /// </summary>
        Unassigned = 0,
        ID = 1,
        Label01 = 2,
        Label02 = 3,
        Label03 = 4,
        Label04 = 5,
        Label05 = 6,
        Label06 = 7,
        Label07 = 8,
        Label08 = 9,
        Label09 = 10,
        Int01 = 11,
        Int02 = 12,
        Int03 = 13,
        Int04 = 14,
        Int05 = 15,
        Datetime01 = 16,
        Datetime02 = 17,
        Datetime03 = 18,
        Datetime04 = 19,
        Datetime05 = 20

        #endregion
    }
}
