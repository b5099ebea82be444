/*
 * Wraps a response body stream with its content type and file name. Dispose and DisposeAsync both
 * dispose the stream.
 */
using alroZa.RestClient;

namespace alroZa.RestClient;

public sealed class RestClientStreamResponse : IRestClientStreamResponse
{
    public RestClientStreamResponse(Stream stream, string? contentType, string? fileName)
    {
        Stream = stream;
        ContentType = contentType;
        FileName = fileName;
    }
    
    public void Dispose()
    {
        Stream.Dispose();
    }

    public Stream Stream { get; }
    public string? ContentType { get; }
    public string? FileName { get; }

    public async ValueTask DisposeAsync()
    {
        await Stream.DisposeAsync();
    }
}
