// Stand-in for the SimpleSQL plug-in: an SQLite database file opened through sqlite-net-pcl.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using SQLite;
using UnityEngine;

namespace SimpleSQL
{
	// Marks a row class's key; the tables themselves are made from SQL, so the mapping does not use it.
	[AttributeUsage(AttributeTargets.Property)]
	public class PrimaryKeyAttribute : Attribute
	{
	}

	public class SimpleSQLManager : MonoBehaviour
	{
		const string FileUnit = ".bytes";
		static readonly byte[] header = Encoding.ASCII.GetBytes("SQLite format 3\0");

		public TextAsset databaseFile;

		SQLiteConnection connection;

		public List<T> Query<T>(string sql, params object[] args) where T : new()
		{
			return Connection().Query<T>(sql, args);
		}

		public int Execute(string sql, params object[] args)
		{
			return Connection().Execute(sql, args);
		}

		// Makes a database from an SQL script and returns the file's bytes (for the host's TextAsset).
		public static byte[] BuildDatabase(string sql)
		{
			string path = Path.GetTempFileName();
			Run(path, sql);
			byte[] bytes = File.ReadAllBytes(path);
			File.Delete(path);
			return bytes;
		}

		// Opens <persistentDataPath>/<databaseFile.name>.bytes on first use, making it from databaseFile when absent.
		SQLiteConnection Connection()
		{
			if (connection == null) {
				string path = Application.persistentDataPath + "/" + databaseFile.name + FileUnit;
				if (!File.Exists(path)) {
					if (IsDatabase(databaseFile.bytes)) {
						File.WriteAllBytes(path, databaseFile.bytes);
					} else {
						Run(path, databaseFile.text);
					}
				}
				connection = new SQLiteConnection(path);
			}
			return connection;
		}

		static bool IsDatabase(byte[] bytes)
		{
			if (bytes == null || bytes.Length < header.Length) {
				return false;
			}
			for (int i = 0; i < header.Length; i++) {
				if (bytes[i] != header[i]) {
					return false;
				}
			}
			return true;
		}

		// Runs every statement of the script into the database at path.
		static void Run(string path, string sql)
		{
			using (SQLiteConnection db = new SQLiteConnection(path)) {
				string error;
				if (SQLitePCL.raw.sqlite3_exec(db.Handle, sql, out error) != SQLitePCL.raw.SQLITE_OK) {
					throw SQLiteException.New(SQLite3.Result.Error, error);
				}
			}
		}

		void OnDestroy()
		{
			if (connection != null) {
				connection.Close();
				connection = null;
			}
		}
	}
}
