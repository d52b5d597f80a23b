/*
 * End-to-end checks of the running site through the shared Site fixture. xUnit builds a fresh
 * instance of the class for each test, so each test gets its own client and cookie jar and must
 * sign in before using admin pages. Redirects are not followed, which lets tests assert on
 * Location headers. Form posts first fetch a page to scrape an anti-forgery token, which pairs
 * with the cookie that the same GET set.
 */
using System.Text.RegularExpressions;
using Xunit;

public class SiteTests(Site site) : IClassFixture<Site>
{
    HttpClient client = new(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri(site.Url) };

    async Task<string> Get(string path) => await (await client.GetAsync(path)).Content.ReadAsStringAsync();

    async Task<string> Location(Task<HttpResponseMessage> answer) => (await answer).Headers.Location?.OriginalString;

    /// <summary>
    /// Each call fetches the sign-in page first, so the token and its cookie are fresh; the
    /// username is the admin account that Site seeds.
    /// </summary>
    async Task<HttpResponseMessage> Signin(string password) => await client.PostAsync("/home/signin", new FormUrlEncodedContent(new Dictionary<string, string>
        { ["username"] = "admin", ["password"] = password, ["__RequestVerificationToken"] = Token(await Get("/home/signin")) }));

    /// <summary>
    /// Captures the value attribute after the first "Token" in the page, matching lazily; a page
    /// without one yields an empty string.
    /// </summary>
    static string Token(string page) => Regex.Match(page, "Token.*?value=\"(.*?)\"").Groups[1].Value;

    [Fact]
    public async Task SigninShowsDashboardUntilSignout()
    {
        // Order matters here: a failed sign-in leaves no session, so the admin page redirects to
        // sign-in. After a good sign-in the dashboard shows the signout link, and signing out
        // makes the admin page redirect again.
        Assert.Contains("Wrong username or password", await (await Signin("wrong")).Content.ReadAsStringAsync());
        Assert.Equal("/home/signin", await Location(client.GetAsync("/Admin/Index")));
        Assert.Equal("/admin", await Location(Signin("secret")));
        Assert.Contains("/admin/Signout", await Get("/Admin/Index"));
        Assert.Equal("/", await Location(client.GetAsync("/Admin/Signout")));
        Assert.Equal("/home/signin", await Location(client.GetAsync("/Admin/Index")));
    }

    [Fact]
    public async Task TextBookIsAddedListedEditedAndDeleted()
    {
        await Signin("secret");
        Assert.Contains("action=\"/admin/saveTextBook\"", await Get("/Admin/addbooks"));
        await AddListEditDelete("saveTextBook", "Textgallery", "TextBook", "name", "subject", "author", "price");
        // A post with only a price and an empty file name must still let the list render, with a
        // picture path that ends right after /images/.
        await client.PostAsync("/Admin/saveTextBook", new MultipartFormDataContent { { new StringContent("1"), "price" }, { new ByteArrayContent([]), "file", "\"\"" } });
        Assert.Contains("/images/\"", await Get("/Admin/Textgallery"));
    }

    [Theory]
    [InlineData("saveCookBook", "Gallery", "CookBook")]
    [InlineData("saveMagzine", "Magzines", "Magzine")]
    [InlineData("saveNewsLetters", "Newsletters", "Newsletter")]
    public async Task ItemIsAddedListedEditedAndDeleted(string save, string list, string kind)
    {
        await Signin("secret");
        await AddListEditDelete(save, list, kind, "Name", "Price");
    }

    async Task AddListEditDelete(string save, string list, string kind, string nameField, params string[] fields)
    {
        // An eight-hex-digit suffix keeps names unique across tests that share one database, so
        // later matches find only this item.
        string name = kind + Guid.NewGuid().ToString("N")[..8], picture = name + ".png";
        var form = new MultipartFormDataContent { { new StringContent(name), nameField }, { new ByteArrayContent([1, 2]), "file", picture } };
        foreach (string field in fields)
            form.Add(new StringContent("12"), field);
        await client.PostAsync("/Admin/" + save, form);
        string page = await Get("/Admin/" + list);
        // The list must show the picture path and then the name followed by a comma, and the two
        // uploaded bytes must come back unchanged.
        Assert.Matches($"/images/{picture}\"[^>]*>\\s*{name},", page);
        Assert.Equal([1, 2], await client.GetByteArrayAsync("/images/" + picture));

        // Takes the first Edit link after the item's name, across lines, giving for example
        // /Admin/EditCookBook/7.
        string edit = $"/Admin/Edit{kind}/" + Regex.Match(page, $"{name}.*?Edit{kind}/(\\d+)", RegexOptions.Singleline).Groups[1];
        // Collects the name and value of every input that matches the pattern, so the post
        // resubmits the form with only Name changed.
        var values = Regex.Matches(await Get(edit), "name=\"(\\w+)\" type=\"\\w+\" value=\"(.*?)\"").ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        values["Name"] = name + "x";
        // The edit post's redirect target becomes the list page to revisit, and swapping Edit for
        // Delete gives, for example, /Admin/DeleteCookBook/7.
        string back = await Location(client.PostAsync(edit, new FormUrlEncodedContent(values))), delete = edit.Replace("Edit", "Delete");
        await client.GetAsync(delete);
        // The GET to the delete URL must not remove anything, so the renamed entry is still
        // listed.
        Assert.Matches($"/images/{picture}\"[^>]*>\\s*{name}x,", page = await Get(back));

        // A POST carrying a token from the list page deletes the item and redirects to the same
        // list; checking for the bare name also covers the renamed one.
        Assert.Equal(back, await Location(client.PostAsync(delete, new FormUrlEncodedContent([new("__RequestVerificationToken", Token(page))]))));
        Assert.DoesNotContain(name, await Get(back));
    }

    [Fact]
    public async Task ReportsListsEveryReportAndContactsOpens()
    {
        // Inserts straight into the fixture's database, so the report exists without a form; the
        // list is expected to show it as name, colon, message.
        site.Sql("INSERT INTO Reports (Name, Message) VALUES ($a, $b)", "Ann", "Late delivery");
        await Signin("secret");
        Assert.Contains("Ann: Late delivery", await Get("/Admin/Reports"));
        Assert.Contains("<h1>Contacts</h1>", await Get("/Admin/Contacts"));
    }
}
