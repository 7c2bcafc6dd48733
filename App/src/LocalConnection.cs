using System;
using System.Windows.Forms;
using System.Threading;
using System.Net.Sockets;
using System.Collections.Generic;
using LogicNP.CryptoLicensing;

namespace App{
	internal class LocalConnection : WorkerBase{
		internal MainForm host;
		private TcpLogReceiver receiver;
		internal Thread listenerThread;
		private List<Thread> clientHandlerThreads = new List<Thread>();
		internal LocalConnection(MainForm f, TcpLogReceiver r){
			receiver = r;
			host = f;
		}
		internal override void Start(){
			listenerThread = new Thread(new ThreadStart(AcceptLoop));
			listenerThread.Start();
		}

		/// <summary>
		/// Runs on its own thread. Each pass creates a fresh reader and starts an accept, and each
		/// connected reader gets a new thread.
		/// </summary>
		internal void AcceptLoop(){
			try{
				bool canceled = false;
				while (!canceled){
					ContentReader c = receiver.CreateReader();
					System.IAsyncResult ar = c.Open();

					// Wait for someone connects
					WaitHandle[] waitHandles = new WaitHandle[] { receiver.canceledEvent, ar.AsyncWaitHandle };
					switch (WaitHandle.WaitAny(waitHandles)){
							// Someone connects
						case 1:
							Thread newClient = new Thread(new ParameterizedThreadStart(HandleClient));
							clientHandlerThreads.Add(newClient);
							newClient.Start(c);
							break;

							// User has canceled
						case 0:
							canceled = true;
							break;
					}
				}
				// Reached after cancellation; an exception stops listening below and is reported to
				// the form.
				receiver.StopListening();
			}
			catch (Exception exp){
				// Error happens
				receiver.StopListening();
				host.BeginInvoke(host.errorReportHandler, new object[] { exp, StringTable.ReadString(24820) + receiver.ToString() });
			}
		}
		/// <summary>
		/// Signals cancellation and waits for every thread
		/// </summary>
		internal override void Close(){
			// The event is set first so the accept wait and any blocked Read or Write return. It
			// is closed only after every thread waiting on it has ended.
			receiver.canceledEvent.Set();
			// The accept thread is joined first: until it ends it may add and start a client
			// thread.
			listenerThread.Join();
			foreach (Thread client in clientHandlerThreads){
				// Join client thread
				client.Join();
			}
			receiver.canceledEvent.Close();
		}

		internal void HandleClient(object state){
			TcpLogConnection connection = state as TcpLogConnection;
			// The handshake result is not used; the connection is closed either way.
			try{
				connection.IsAvailable();
			}
			catch{
			}
			connection.Close();
		}
	}
}
