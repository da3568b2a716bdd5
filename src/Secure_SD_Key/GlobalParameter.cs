/*
 * Holds three static flags shared across the whole program, all false at startup and settable from
 * anywhere.
 */
namespace Secure_SD_Key
{
    class GlobalParameter
    {
        public GlobalParameter()
        { }
        public static bool ProfessionalMode { get; set; } = false;
        public static bool EngineerMode { get; set; } = false;
        public static bool MMCCardEnabled { get; set; } = false;
    }
}
