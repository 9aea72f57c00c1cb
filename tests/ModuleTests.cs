using System.IO;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void CreatingAModuleFromAMissingFileNamesTheFile()
		{
			using (EDBConnection connection = new EDBConnection(Config()))
			{
				connection.Open();
				EDBException error = Assert.Throws<EDBException>(() => Execute(connection, "CREATE MODULE Nothing PATH 'nothing.so'"));
				Assert.Contains("The module nothing.so does not exist", error.Message);
			}
		}

		[Fact]
		public void FunctionFromAModuleReturnsWhatTheModuleComputed()
		{
			// The test project builds modules/routines.c beside the tests; a module's path is taken
			// in the configuration folder.
			string module = Path.Combine(folder, "routines.so");
			File.Copy(Path.Combine(Path.GetDirectoryName(typeof(LocalConnectionTests).Assembly.Location), "routines.so"), module);
			using (EDBConnection connection = new EDBConnection(Config()))
			{
				connection.Open();
				Execute(connection, "CREATE MODULE Routines PATH 'routines.so'");
			}
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE FUNCTION Square (IN X INTEGER) RETURNS INTEGER EXTERNAL NAME Routines");
				Assert.Equal("1,1;2,4;3,9;", Rows(shop, "SELECT ID, Square(ID) FROM Items ORDER BY ID"));
				// Once the file is gone, loading the module fails with the system's reason.
				File.Delete(module);
				EDBException error = Assert.Throws<EDBException>(() => Rows(shop, "SELECT Square(ID) FROM Items"));
				Assert.Contains("(OS Error: " + module + ": cannot open shared object file: No such file or directory)", error.Message);
			}
		}
	}
}
