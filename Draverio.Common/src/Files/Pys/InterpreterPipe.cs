/*
 * Three event delegate types, each passing the sender plus a process, an error-stream object or an
 * output-stream object.
 */
namespace Draverio.Common.Files.Pys
  {
  public delegate void ProcessHandler(object sender, System.Diagnostics.Process proc);
  public delegate void PySTDERRStreamHandler(object sender, PySTDERRStream stream);
  public delegate void PySTDOUTStreamHandler(object sender, PySTDOUTStream stream);
  }
