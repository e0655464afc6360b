using SolteVex.Site.Business.Navigate.Base;
using Xunit;

namespace SolteVex.Tests.Navigate
{
    /// <summary>
    /// The data factory that hands a navigation type's classes on: the product types (table 18)
    /// come back as data types, as the product list control (EIMS_C_40018) reads them.
    /// </summary>
    public class DataFactoryTests
    {
        [Fact]
        public void ProductTypesComeBackAsDataTypes()
        {
            NavigateDatabase.Create();
            Assert.NotNull(DataFactory.CreateByTable(18).CreateType(new long[0]));
        }
    }
}
