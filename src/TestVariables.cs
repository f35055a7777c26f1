/*
 * Fetches logging groups from the ValdeNo service when constructed, using fixed vehicle arguments,
 * and stores them in loggingset.
 */
namespace WelteLin
{
    public class TestVariables
    {

        public mobiledev.pelvavan.com.logging_group[] loggingset;

        public TestVariables()
        {

            mobiledev.pelvavan.com.ValdeNo serv = new mobiledev.pelvavan.com.ValdeNo();

            loggingset = serv.LoadLoggingGroups("WVWHV7AJ4AW420590", "5K0907115M", "0030");
        }

    }
}
