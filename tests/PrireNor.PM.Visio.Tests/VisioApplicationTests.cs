using PrireNor.PM.Resources.Visio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrireNor.PM.Visio.Tests
{
    public class VisioApplicationTests
    {
        [Fact]
        public void StartWithoutVisioThrowsVisioNotInstalled()
        {
            VisioException exception = Assert.Throws<VisioException>(() => new VisioApplication().Start(null));

            Assert.Equal(VisioExceptionType.VisioNotInstalled, exception.ExceptionType);
            Assert.Equal(Messages.VisioNotInstalled, exception.Message);
        }

        [Fact]
        public void StartShutDownAndDispose()
        {
            VisioApplication visio = StandIn.Start("ITP Process Modeler");

            Assert.NotNull(visio.VisioApp);
            Assert.Equal("12", visio.VisioVersion);
            Assert.Equal("/bin", visio.VisioFolder);
            Assert.Equal(5, visio.StencilManager.VisioStencils.Count);

            visio.ShutDown(false);
            visio.Dispose();
            // After ShutDown and Dispose, the application no longer holds a Visio instance.
            Assert.Null(visio.VisioApp);
        }
    }
}
