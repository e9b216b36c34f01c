/*
 * Holds a token type and value copied from an Msdk.TokenRet.
 */
namespace Galnetix
{
    public class MsdkTokenRecord
    {
        public int type;
        public string value;

        /// <summary>
        /// Starts at type -1 and a one-space value instead of 0 and null.
        /// </summary>
        public MsdkTokenRecord() {
            type = -1;
            value = " ";
        }

        public MsdkTokenRecord(Msdk.TokenRet token) {
            type = token.type;
            value = token.value;
        }
    }
}
