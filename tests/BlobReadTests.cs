/*
 * Writes a 70,000-byte blob through a parameter and reads it back with GetBytes in 8192-byte
 * chunks, checking that the reassembled bytes match.
 */
using System.IO;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void GetBytesReadsABlobInChunks()
		{
			byte[] data = new byte[70000];
			// The fixed seed makes the bytes the same on every run.
			new System.Random(7).NextBytes(data);
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE B (ID INTEGER, Data BLOB)");
				using (EDBCommand insert = new EDBCommand("INSERT INTO B VALUES (1, :Data)", shop))
				{
					insert.Parameters["Data"].Value = data;
					insert.ExecuteNonQuery();
				}
				using (EDBCommand select = new EDBCommand("SELECT Data FROM B", shop))
				using (EDBDataReader reader = (EDBDataReader)select.ExecuteReader())
				{
					Assert.True(reader.Read());
					Assert.Equal(data.Length, reader.GetBytes(0, 0, null, 0, 0));
					MemoryStream stream = new MemoryStream();
					long offset = 0, n;
					byte[] buffer = new byte[8192];
					// The 70,000 bytes come back as eight full chunks and a final 4464, after
					// which a read of 0 ends the loop.
					while ((n = reader.GetBytes(0, offset, buffer, 0, buffer.Length)) > 0)
					{
						stream.Write(buffer, 0, (int)n);
						offset += n;
					}
					Assert.Equal(data, stream.ToArray());
				}
			}
		}
	}
}
