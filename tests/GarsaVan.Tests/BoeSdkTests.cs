/*
 * Checks BOE_Service_Base through IBOEService. One test turns Monitor 3D on and then off, reading
 * fnGet3DMode after each step; the other looks up screens by filter strings without calling
 * fnInit_BOE_SDK first.
 */
using GarsaVan.Service;
using GarsaVan.Service.IBOE_Service;
using Xunit;

namespace GarsaVan.Tests
{
    /// <summary>
    /// The 3D display SDK through BOE_Service_Base, on the SDK stand-in and its screens file.
    /// </summary>
    public class BoeSdkTests
    {
        private const string BuiltInID = @"\\?\DISPLAY#BOE386A#5&1a2b3c4d&0&UID4352#{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}";

        [Fact]
        public void Monitor3D_TurnsOnAndOff()
        {
            IBOEService service = new BOE_Service_Base();
            service.fnInit_BOE_SDK();

            service.fn3D_BOE(CurrentDisplayType.Monitor);
            Assert.True(service.fnGet3DMode());

            service.fn3D_ReleaseBOE(CurrentDisplayType.Monitor);
            Assert.False(service.fnGet3DMode());
        }

        [Fact]
        public void ScreenLookup_FindsTheScreenAFilterNames()
        {
            IBOEService service = new BOE_Service_Base();

            // A model code gives screen 2, the full device ID gives screen 1, an unknown code
            // gives 0, and fnGetBOEScreenID maps a model code back to the full ID.
            Assert.Equal(2, service.fnGetBOEScreenIndex(new[] { "ACR123C" }));
            Assert.Equal(1, service.fnGetBOEScreenIndex(new[] { BuiltInID }));
            Assert.Equal(0, service.fnGetBOEScreenIndex(new[] { "XYZ999Z" }));
            Assert.Equal(BuiltInID, service.fnGetBOEScreenID(new[] { "BOE386A" }));
        }
    }
}
