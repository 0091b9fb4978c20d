/*
 * Exercises AR_Service_Base through IARService. Each test calls fnInit first and
 * fnReleaseARGlasses last; in between it either sets three glasses settings and reads them back,
 * or runs the display check over two MonitorInfo items.
 */
using System.Collections.ObjectModel;
using GarsaVan.Service;
using GarsaVan.Service.IAR_Service;
using Xunit;

namespace GarsaVan.Tests
{
    /// <summary>
    /// The AR glasses through AR_Service_Base, on the device SDK stand-in and its config files.
    /// </summary>
    public class ArGlassesTests
    {
        [Fact]
        public void Settings_ReadBackWhatWasSet()
        {
            IARService service = new AR_Service_Base();
            service.fnInit();

            // Three distinct values, so a getter that returned another setting's value would fail
            // its assertion.
            service.fnSetARGlasses_Volume(12);
            service.fnSetARGlasses_Backlight(34);
            service.fnSetARGlasses_3D(1);

            Assert.Equal(12, service.fnGetARGlasses_Volume());
            Assert.Equal(34, service.fnGetARGlasses_Backlight());
            Assert.Equal(1, service.fnGetARGlasses_3D());
            service.fnReleaseARGlasses();
        }

        [Fact]
        public void CheckDisplay_MarksOnlyTheScannedGlasses()
        {
            IARService service = new AR_Service_Base();
            service.fnInit();
            // The ModelName keeps spaces around it and is still expected to be marked AR_Glasses;
            // the second item starts as Built_in_display, so the test shows a non-matching item
            // keeps its type.
            var glasses = new MonitorInfo { ModelName = " G330 ", CurrentDisplayType = CurrentDisplayType.Monitor };
            var monitor = new MonitorInfo { ModelName = "ACR123C", CurrentDisplayType = CurrentDisplayType.Built_in_display };

            service.fnCheckDisplayIsARGlasses(new ObservableCollection<MonitorInfo> { glasses, monitor });

            Assert.Equal(CurrentDisplayType.AR_Glasses, glasses.CurrentDisplayType);
            Assert.Equal(CurrentDisplayType.Built_in_display, monitor.CurrentDisplayType);
            service.fnReleaseARGlasses();
        }
    }
}
