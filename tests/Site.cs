/*
 * Tests reach the site's SQLite file directly through Sql. The constructor waits for a successful
 * root response before seeding the admin account, because by then startup, which creates the
 * tables, has finished. Dispose stops the server and deletes the copy.
 */
using System.Diagnostics;
using Microsoft.Data.Sqlite;

// A copy of the built src/ served by start.sh on port 8181.
public class Site : IDisposable
{
    public readonly string Dir = Directory.CreateTempSubdirectory("bookstore").FullName;
    public readonly string Url = "http://127.0.0.1:8181";
    readonly Process server;

    public Site()
    {
        string src = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../src"));
        Process.Start("cp", ["-r", src + "/.", Dir]).WaitForExit();
        Directory.Delete(Dir + "/obj", true);
        var start = new ProcessStartInfo(src + "/../start.sh", [Dir]);
        start.Environment["PORT"] = "8181";
        server = Process.Start(start);
        using var http = new HttpClient();
        // Retries every 500 ms; failures are swallowed only before the one-minute deadline, after
        // which the exception escapes and the fixture fails.
        for (var until = DateTime.Now.AddMinutes(1); ; Thread.Sleep(500))
        {
            try
            {
                http.GetAsync(Url).Result.EnsureSuccessStatusCode();
                break;
            }
            catch when (DateTime.Now < until) { }
        }
        Sql("INSERT INTO Users (Username, Password) VALUES ($a, $b)", "admin", "secret");
    }

    public void Sql(string sql, params string[] values)
    {
        using var connection = new SqliteConnection($"Data Source={Dir}/App_Data/Online_BookStore.db");
        connection.Open();
        var command = new SqliteCommand(sql, connection);
        for (int i = 0; i < values.Length; i++)
            command.Parameters.AddWithValue("$" + (char)('a' + i), values[i]);
        command.ExecuteNonQuery();
    }

    public void Dispose()
    {
        Process.Start("kill", server.Id.ToString()).WaitForExit();
        server.WaitForExit();
        Directory.Delete(Dir, true);
    }
}
