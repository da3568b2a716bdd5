/*
 * Reader kinds numbered from zero; the next two take 1 and 2.
 */
namespace Reader
{
    enum CUSTOM_UTILITY
    {
        RT_NORMAL_READER = 0,
        RT_UT33X_READER,
        RT_UT33X_NATIVE_READER,
    }
}
