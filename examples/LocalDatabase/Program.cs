// Opens a local engine in a new folder, creates a database and a table, inserts rows with
// parameters, reads them back and prints them, then reads them again in a new session.
using System;
using System.IO;
using Evberel.TelriTia.Data;

class Program
{
	static void Main()
	{
		string folder = Path.Combine(Path.GetTempPath(), "edb-example-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		string config = "TYPE=Local;CONFIGPATH=" + folder + ";UID=Administrator;PWD=EDBDefault";
		using (EDBConnection connection = new EDBConnection(config))
		{
			connection.Open();
			Run(connection, "CREATE DATABASE Shop PATH '" + Path.Combine(folder, "Shop") + "'");
		}
		using (EDBConnection connection = new EDBConnection(config + ";DATABASE=Shop"))
		{
			connection.Open();
			Run(connection, "CREATE TABLE Items (ID INTEGER, Name VARCHAR(40), Price DECIMAL(10,2), CONSTRAINT PK PRIMARY KEY (ID))");
			using (EDBCommand insert = new EDBCommand("INSERT INTO Items VALUES (:ID, :Name, :Price)", connection))
			{
				string[] names = { "Apple", "Pear", "Plum" };
				for (int i = 0; i < names.Length; i++)
				{
					insert.Parameters["ID"].Value = i + 1;
					insert.Parameters["Name"].Value = names[i];
					insert.Parameters["Price"].Value = 0.5m + i;
					insert.ExecuteNonQuery();
				}
			}
			Print(connection);
		}
		// A new session on the same folder sees the same database and rows.
		using (EDBConnection connection = new EDBConnection(config + ";DATABASE=Shop"))
		{
			connection.Open();
			Console.WriteLine("After reopening:");
			Print(connection);
		}
		Directory.Delete(folder, true);
	}

	static void Print(EDBConnection connection)
	{
		using (EDBCommand select = new EDBCommand("SELECT ID, Name, Price FROM Items ORDER BY ID", connection))
		using (EDBDataReader reader = (EDBDataReader)select.ExecuteReader())
		{
			Console.WriteLine("{0} ({1}), {2} ({3}), {4} ({5})", reader.GetName(0), reader.GetFieldType(0).Name,
				reader.GetName(1), reader.GetFieldType(1).Name, reader.GetName(2), reader.GetFieldType(2).Name);
			while (reader.Read())
				Console.WriteLine("{0} {1} {2}", reader.GetInt32(0), reader.GetString(1), reader.GetDecimal(2));
		}
	}

	static void Run(EDBConnection connection, string sql)
	{
		using (EDBCommand command = new EDBCommand(sql, connection))
			command.ExecuteNonQuery();
	}
}
