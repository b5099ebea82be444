/*
 * Streamed response body with its content type and file name, disposable synchronously or
 * asynchronously.
 */
using System;
using System.IO;

namespace alroZa.RestClient;

public interface IRestClientStreamResponse : IDisposable, IAsyncDisposable
{
	Stream Stream { get; }
	string ContentType { get; }
	string FileName { get; }
}
