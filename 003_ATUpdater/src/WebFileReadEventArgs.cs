/*
 * Result of one web read: either the downloaded bytes or the exception raised, with HasError
 * telling them apart.
 */
using System;
using System.Net;

namespace AT.Updater {
  public class WebFileReadEventArgs : EventArgs {
    public Exception Exception { get; private set; }
    public byte[] Content { get; private set; }
    public Boolean HasError { get { return Exception != null; } }
    public WebExceptionStatus? WebExceptionStatus { get; private set; }
    public HttpStatusCode? HttpStatusCode { get; private set; }

    public WebFileReadEventArgs(byte[] content) {
      Content = content;
    }

    public WebFileReadEventArgs(Exception exception) {
      Exception = exception;
      DecodeException();
    }

    /// <summary>
    /// For a WebException, keeps its status and, when the server answered, the HTTP status code,
    /// e.g. NotFound for a 404; other exceptions leave both null.
    /// </summary>
    private void DecodeException() {
      if (!(Exception is WebException)) {
        return;
      }

      var webException = (WebException)Exception;
      WebExceptionStatus = webException.Status;

      var httpWebResponse = webException.Response as HttpWebResponse;

      if (httpWebResponse == null) {
        return;
      }

      HttpStatusCode = httpWebResponse.StatusCode;
    }
  }
}
