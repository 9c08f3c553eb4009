/*
 * Hands out client connections one caller at a time and takes them back after use, so a send
 * reuses an idle connection when one is queued. GetAvailableConnection runs under a one-slot
 * semaphore. It dequeues free connections, disposes any that are disposed or disconnected, and
 * opens a new one when the queue is empty. Send pairs GetAvailableConnection with
 * ReleaseConnection in a finally block, so the connection returns to the queue whether or not the
 * send throws. The queue is locked on both dequeue and enqueue because ReleaseConnection runs
 * outside the semaphore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

#pragma warning disable CS1998 // Async method lacks 'await' operators and will run synchronously
namespace Analytic.Engine {
	public class ConnectionPool : IConnectionPool {
		/// <summary>
		/// Counts new-connection tries within one GetAvailableConnection call; only the try that
		/// reaches this count may throw, and earlier failures just loop.
		/// </summary>
		private const int MaxNewConnectAttempts = 3;
		private ConnectionSettings Settings { get; set; }
		private System.Threading.SemaphoreSlim GetConnectionSemaphore { get; set; } = new System.Threading.SemaphoreSlim(1, 1);
		internal Queue<ClientConnection> FreeConnections { get; } = new Queue<ClientConnection>();
		private ILogger? Logger { get; set; }

		public ConnectionPool(ConnectionSettings settings, ILogger logger) {
			// Cloned, server list included, so later changes to the caller's settings object don't
			// reach connections this pool opens.
			Settings = (ConnectionSettings)settings.Clone();
			Logger = logger;
		}

		public async Task<ClientConnection> GetAvailableConnection() {
			Logger?.LogDebug("ConnectionPool: Connection.GetAvailableConnection()");

			int newConnectAttempts = 0;

			try {
				await GetConnectionSemaphore.WaitAsync();

				while(true) {
					Logger?.LogDebug($"ConnectionPool: Checking free connection count ({FreeConnections.Count})");

					try {
						if(FreeConnections.Count == 0) {
							Logger?.LogInformation("ConnectionPool: No free connections, so create new connection");

							// Attempts 1 and 2 pass false and loop on failure; attempt 3 passes
							// true, so a failure throws a MessagingException whose text the catch
							// below recognises.
							ClientConnection? newConnection = await CreateNewConnection(++newConnectAttempts >= MaxNewConnectAttempts); // Only throw the exception on the max attempt

							if(newConnection != null) {
								// A new connection goes straight to the caller, not into the
								// queue; it is queued only when released.
								return newConnection;
							}
							else {
								continue;
							}
						}
						
						Logger?.LogDebug("ConnectionPool: Dequeuing one connection out of " + FreeConnections.Count);
						ClientConnection connection;
						lock(FreeConnections) {
							connection = FreeConnections.Dequeue();
						}

						if(connection.IsDisposed || !connection.IsConnected) {
							Logger?.LogInformation($"ConnectionPool: The connection ID {connection.ID} we grabbed was not connected, so get rid of it");
							connection.Dispose();
							continue;
						}

						Logger?.LogInformation($"ConnectionPool: The connection ID {connection.ID} we grabbed was good. Returning.");
						return connection;
					}
					catch(Exception ex) {
						Logger?.LogError("ConnectionPool: EXCEPTION: {message}", ex.Message);

						// Only the pool's own give-up error from CreateNewConnection leaves the
						// loop; any other exception is logged and the loop tries again.
						if(ex.Message.Contains("The connection pool could not")) {
							throw; // Rethrows the original exception
						}
					}
				}
			}
			finally {
				_ = GetConnectionSemaphore.Release();
			}
		}

		/// <summary>
		/// Returns null on a failed connect unless exceptionOnFail is set; then both a failed
		/// result and a MessagingException from Connect become a MessagingException starting with
		/// the text GetAvailableConnection looks for.
		/// </summary>
		private async Task<ClientConnection?> CreateNewConnection(bool exceptionOnFail) {
			try {
				ClientConnection connection = new(Settings);
				Logger?.LogInformation($"ConnectionPool: Attempting to create new connection ID {connection.ID}");

				ConnectionResult result = await connection.Connect();
				if(!result.IsSuccess) {
					Logger?.LogError("ConnectionPool: connection failed");
					connection.Dispose();

					if(exceptionOnFail) {
						throw new MessagingException($"The connection pool could not establish a connection to the server. {result}");
					}

					return null;
				}
				else {
					return connection;
				}
			}
			catch(MessagingException ex) {
				Logger?.LogError("ConnectionPool: EXCEPTION: {message}", ex.Message);

				if(exceptionOnFail) {
					throw new MessagingException($"The connection pool could not establish a connection to the server. {ex.Message}"); // wrap the exception and rethrow
				}

				return null;
			}
		}

		public void ReleaseConnection(ClientConnection connection) {
			Logger?.LogDebug($"About to release connnection {connection.ID}");

			lock(FreeConnections) {
				FreeConnections.Enqueue(connection);
				Logger?.LogInformation("Released connection {id}. FreeConnections.Count = {freeConnectionCount}", connection.ID, FreeConnections.Count);
			}
		}

		/// <summary>
		/// Sends a message to a server and waits for the reply. If Reconnect is enabled, a reconnection attempt is made.
		/// </summary>
		/// <returns>The reply, or a null if there was not one.</returns>
		public async Task<Msg?> Send(Msg msg) {
			ClientConnection? connection = null;

			try {
				Logger?.LogInformation("ConnectionPool: ConnectionPool.SendAndWaitForReply(Msg, int)");

				connection = await GetAvailableConnection();
				if(connection == null) {
					throw new MessagingException("The socket connection could not be established.");
				}

				Msg? result = await connection.Send(msg);

				Logger?.LogInformation("ConnectionPool: ConnectionPool.SendAndWaitForReply(Msg, int) succeeded.");

				return result;
			}
			catch(Exception ex) {
				Logger?.LogError("ConnectionPool: ConnectionPool.SendAndWaitForReply(Msg, int) exception encountered. Rethrow. {message}", ex.Message);
				throw;
			}
			finally {
				// Release also runs when the send threw; a connection left broken is queued anyway
				// and dropped by the next GetAvailableConnection once it shows as disposed or
				// disconnected.
				if(connection != null) {
					Logger?.LogDebug("ConnectionPool: Releasing connection.");
					ReleaseConnection(connection);
				}
			}
		}
	}
}
#pragma warning restore CS1998 // Async method lacks 'await' operators and will run synchronously
