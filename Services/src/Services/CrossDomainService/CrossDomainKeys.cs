/*
 * Prefixes for AppDomain data slots; CrossDomainManager appends a delegate hash code to EXCEPTION
 * and RETURN.
 */
namespace Services.CrossDomainService
{
    public sealed class CrossDomainKeys
    {
        public CrossDomainKeys() { }

        public static string EXCEPTION = "256";
        public static string EXECUTION_TIME = "512";
        public static string RETURN = "1024";
        public static string OUTPUT = "2048";
    }
}
