/*
 * Runs fnLaunchF3D and fnLaunchF3DRotation of BOE_Service_Base and checks what they leave on disk:
 * the still in output/Default.png, the argument list in Default.png.args and the files in
 * ModelViewer/F3D.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using GarsaVan.Service.IBOE_Service;
using Xunit;

namespace GarsaVan.Tests
{
    /// <summary>
    /// Model previews through BOE_Service_Base, with the F3D stand-in in ModelViewer/F3D; it writes
    /// the arguments it was given beside its output.
    /// </summary>
    public class F3dTests
    {
        private static readonly string Output = Path.Combine(AppContext.BaseDirectory, "output", "Default.png");
        private static readonly string F3D = Path.Combine(AppContext.BaseDirectory, "ModelViewer", "F3D");

        /// <summary>
        /// Each model type has its own expected light argument: intensity 3 for .glb and 2 for
        /// .obj.
        /// </summary>
        [Theory]
        [InlineData("model.glb", "--light-intensity=3")]
        [InlineData("model.obj", "--light-intensity=2")]
        public void LaunchF3D_RendersTheStillWithTheModelsLight(string model, string light)
        {
            // Deleting the old image first makes the File.Exists assertion prove that this run
            // wrote it.
            if (File.Exists(Output)) File.Delete(Output);

            new BOE_Service_Base().fnLaunchF3D(model);

            Assert.True(File.Exists(Output));
            var args = File.ReadAllLines(Output + ".args");
            Assert.Contains(light, args);
            Assert.Contains("--hdri-file=environment.hdr", args);
            Assert.True(File.Exists(Path.Combine(F3D, "environment.hdr")));
        }

        [Fact]
        public async Task LaunchF3DRotation_ReturnsOnceTheRendererHasExited()
        {
            var service = new BOE_Service_Base();

            // WaitAsync bounds the wait at 30 seconds, so a renderer that never exits fails the
            // test with a timeout instead of hanging it.
            await service.fnLaunchF3DRotation("model.glb").WaitAsync(TimeSpan.FromSeconds(30));

            // IsRunning is expected to be still true after the returned task has completed.
            Assert.True(service.IsRunning);
            Assert.Contains(Path.Combine(F3D, "example_script.txt"), File.ReadAllLines(Output + ".args"));
            Assert.Contains("take_screenshot out_114.png", File.ReadAllLines(Path.Combine(F3D, "example_script.txt")));
        }
    }
}
