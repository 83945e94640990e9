using System;
using Contact.NHiber;
using MySql.Data.MySqlClient;

namespace Tests.DataLayer
{
	// Свежая схема в базе из CONTACTS_DB (база создаётся, если её нет) для каждого теста
	public abstract class Db : IDisposable
	{
		static readonly string cs = Environment.GetEnvironmentVariable("CONTACTS_DB") ?? "Server=localhost;Database=contacts;User ID=contacts;Password=contacts";
		protected Home home;

		protected Db()
		{
			MySqlConnectionStringBuilder b = new MySqlConnectionStringBuilder(cs);
			string name = b.Database;
			b.Database = "";
			using (MySqlConnection c = new MySqlConnection(b.ConnectionString))
			{
				c.Open();
				new MySqlCommand("CREATE DATABASE IF NOT EXISTS `" + name + "` CHARACTER SET utf8", c).ExecuteNonQuery();
			}
			home = Home.CreateDatabase("MySQL", cs);
		}

		// Закрывает базу и открывает её заново
		protected void Reopen()
		{
			home.Dispose();
			home = new Home("MySQL", cs);
		}

		public void Dispose()
		{
			home.Dispose();
		}
	}
}
