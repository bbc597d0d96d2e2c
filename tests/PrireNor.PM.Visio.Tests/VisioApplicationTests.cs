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
    }
}
