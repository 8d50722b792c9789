/*
 * These tests run the libIndigoAPI clients against the in-process CloudDataService over loopback
 * HTTP. xUnit builds a single ServiceFixture and shares it across every test in ApiTests. The
 * fixture starts the service on a free port, using the data folder beside the test assembly.
 * Api<T> returns a client aimed at that port, carrying the fixture's token or a token that is
 * passed in. The assertions depend on the shipped data: the docs folder holds two entries and the
 * metadata is seeded. Values written by setMetadata stay in the service's memory for as long as
 * the fixture lives.
 */
using System;
using System.IO;
using System.Json;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using libIndigoAPI;
using libModel;
using Xunit;

/// <summary>Starts the service's replacement, with its shipped data, on a free loopback port.</summary>
public sealed class ServiceFixture : IDisposable
{
    public const string Token = "test-token";
    public readonly string Port;
    private readonly CloudDataService.Service service;

    public ServiceFixture()
    {
        // Binding to port 0 makes the OS pick an unused port, and the listener is stopped at once
        // so that the service can bind the same number.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        this.Port = port.ToString();
        this.service = new CloudDataService.Service(Path.Combine(Path.GetDirectoryName(new Uri(typeof(ServiceFixture).Assembly.CodeBase).LocalPath), "data"), port, Token);
        this.service.Start();
    }

    /// <summary>
    /// The default token equals the one the service was started with, so requests succeed; any
    /// other token makes the service answer 401.
    /// </summary>
    public T Api<T>(string token = Token) where T : BaseAPI, new()
    {
        T api = new T();
        api.Host = api.Host_Data = "http://localhost";
        api.Port = this.Port;
        api.Token = token;
        return api;
    }

    public void Dispose()
    {
        this.service.Stop();
    }
}

public class ApiTests : IClassFixture<ServiceFixture>
{
    private readonly ServiceFixture service;

    public ApiTests(ServiceFixture service)
    {
        this.service = service;
    }

    [Fact]
    public async Task UserInfoReturnsTheUserAndThrowsOnAWrongToken()
    {
        JsonValue user = JsonValue.Parse(await this.service.Api<UserAPI>().UserInfo());
        Assert.Equal("Ada Rossi", (string)user["name"]);

        // The service answers 401 for the wrong token, and the test accepts any exception type
        // from UserInfo.
        await Assert.ThrowsAnyAsync<Exception>(() => this.service.Api<UserAPI>("wrong").UserInfo());
    }

    [Fact]
    public async Task GetFileInfoListsAFolderAndGivesNullForAMissingPath()
    {
        JsonValue entries = JsonValue.Parse(await this.service.Api<FileAPI>().getFileInfo("docs"));
        // The service sorts folder entries ordinally, which puts "docs/notes.txt" first of the
        // two.
        Assert.Equal(2, entries.Count);
        Assert.Equal("docs/notes.txt", (string)entries[0]["path"]);

        // An unknown path makes the service answer 404, which getFileInfo turns into null.
        Assert.Null(await this.service.Api<FileAPI>().getFileInfo("missing"));
    }

    [Fact]
    public async Task GetMetadataReturnsTheSeededKeysWithTheRdfText()
    {
        JsonValue metadata = JsonValue.Parse(await this.service.Api<MetadataAPI>().getMetadata("docs/sea-temperature.csv"))["metadata"];

        Assert.Equal("text/csv", (string)metadata["format"]);
        Assert.Contains("<dc:title>Sea surface temperature</dc:title>", (string)metadata["onedata_rdf"]);
    }

    [Fact]
    public async Task SetMetadataStoresTheValues()
    {
        MetadataAPI api = this.service.Api<MetadataAPI>();

        // The pair is stored in the service's in-memory metadata for that path, and the
        // getMetadata that follows reads it back.
        Assert.True(await api.setMetadata("docs/notes.txt", new[] { new Metadata { Name = "author", Value = "Bo Li" } }));

        JsonValue metadata = JsonValue.Parse(await api.getMetadata("docs/notes.txt"))["metadata"];
        Assert.Equal("Bo Li", (string)metadata["author"]);
    }
}
