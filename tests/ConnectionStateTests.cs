/*
 * Checks three pieces of connection state. A reader opened with CommandBehavior.CloseConnection
 * closes its connection, a builder keeps its defaults for keys its string lacks, and Close
 * discards an open transaction.
 */
using System;
using System.Data;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void ReaderWithCloseConnectionClosesTheConnection()
		{
			using (EDBConnection shop = OpenShop())
			{
				using (EDBCommand select = new EDBCommand("SELECT ID FROM Items", shop))
				{
					IDataReader reader = select.ExecuteReader(CommandBehavior.CloseConnection);
					while (reader.Read())
					{
					}
					reader.Close();
				}
				// Only the reader was closed, yet shop must now report Closed.
				Assert.Equal(ConnectionState.Closed, shop.State);
			}
		}

		[Fact]
		public void BuilderKeepsItsDefaultsAfterConnectionStringIsSet()
		{
			EDBConnectionStringBuilder b = new EDBConnectionStringBuilder();
			b.ConnectionString = "TYPE=Local;CONFIGPATH=" + folder;
			// The string has no PORT key, so 12010 is the builder's default.
			Assert.Equal(12010, b.Port);
			EDBConnectionStringBuilder b2 = new EDBConnectionStringBuilder();
			// Passing the string through a second builder leaves every key that was never set as
			// an empty string and keeps CONFIGPATH.
			b2.ConnectionString = b.ConnectionString;
			Assert.Equal("", b2.Description);
			Assert.Equal("", b2.Database);
			Assert.Equal("", b2.Host);
			Assert.Equal("", b2.Service);
			Assert.Equal(folder, b2.ConfigPath);
		}

		[Fact]
		public void CloseEndsTheTransaction()
		{
			using (EDBConnection shop = OpenShop())
			{
				shop.BeginTransaction();
				Execute(shop, "UPDATE Items SET Price = Price * 2");
				// Closing with the transaction open must undo the update, so item 1's price stays
				// 0.5 instead of becoming 1.0.
				shop.Close();
				shop.Open();
				Assert.False(shop.InTransaction);
				Assert.Equal("0.5;", Rows(shop, "SELECT Price FROM Items WHERE ID = 1"));
			}
		}
	}
}
