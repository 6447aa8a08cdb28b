/*
 * A class with only an empty public constructor and no state.
 */
using System.Net.NetworkInformation;


namespace IBookComposer.Logic
{
    class PingTester
    {
        public PingTester()
        {
        }
    }
}
