/*
 * Shared string constants: two application IDs sent to the cloud service, a product number, and a
 * salt appended before hashing.
 */
namespace K3QGPTool
{
    public class GptConst
    {
        public const string TOOLS_K3QualGuaPeriod = "YOUR_QGP_APP_ID";
        public const string TOOLS_CLOUDSHIELD = "YOUR_CLOUDSHIELD_APP_ID";
        public const string DEMOPRODUCT = "0000000000";
        public const string MD5CONST2 = "YOUR_LICENSE_SALT";
    }
}
