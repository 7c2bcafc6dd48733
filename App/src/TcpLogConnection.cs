/*
 * Serves one accepted TCP client. Open starts an asynchronous accept on the receiver's listener.
 * IsAvailable completes that accept, reads a fixed-length request and compares it with the
 * expected text; on a match it answers with the UTF-8 bytes of ImageResources.clientaccesspolicy.
 * AsyncSocketStream wraps the accepted client so that each read and write waits on both the
 * operation and the receiver's cancel event, and cancellation surfaces as an exception. Close
 * releases the network stream and the client.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Net.Sockets;

namespace App
{
	internal class TcpLogConnection : ContentReader{

		private const string policyRequest = "<policy-file-request/>";
		internal AsyncSocketStream SocketStream;
		internal TcpLogReceiver Server;
		private BinaryReader br;
		private byte[] handshakeBytes;
		private byte[] handshakeBytesRecv;


		internal TcpLogConnection(TcpLogReceiver receiver){
			Server = receiver;
			SocketStream = new AsyncSocketStream(receiver);
			br = new BinaryReader(SocketStream);
			
			// Prepare Adobe Half-Handshake.
			handshakeBytes = System.Text.Encoding.UTF8.GetBytes(ImageResources.clientaccesspolicy);
			// The receive buffer is sized from the length of the expected request text, and the
			// comparison below covers the whole buffer.
			handshakeBytesRecv = new byte[StringTable.ReadString(24715).Length];
		}

		protected internal override IAsyncResult Open(){
			return SocketStream.BeginAccept();
		}

		protected internal override void Close(){
			SocketStream.Close();
		}
		
		protected internal override bool IsAvailable (){
		
			// On Accept.
			SocketStream.EndAccept();

			// Needed for Adobe Socket Policy support.
			int n = SocketStream.Read(handshakeBytesRecv, 0, handshakeBytesRecv.Length);
			// A request split over several segments is read on until it is whole; a client that
			// closes before sending all of it is rejected.
			for (int r = n; r > 0 && n < handshakeBytesRecv.Length; n += r)
				r = SocketStream.Read(handshakeBytesRecv, n, handshakeBytesRecv.Length - n);
			// Example: with a 10-byte buffer, a first read of 4 and a second of 6 give n = 10, and
			// the request is compared. If a read returns 0 because the peer closed, n stays short
			// and false is returned.
			if (n < handshakeBytesRecv.Length) return false;
			string recv = System.Text.Encoding.UTF8.GetString(handshakeBytesRecv, 
				0, handshakeBytesRecv.Length);

			// The match ignores case under the invariant culture; any other text is refused
			// without a reply.
			int results= System.StringComparer.InvariantCultureIgnoreCase.Compare(recv, StringTable.ReadString(24715));
			if (results != 0)	return false;
			SocketStream.Write(handshakeBytes, 0, handshakeBytes.Length);
			return true;
		}
	}

	/// <summary>
	/// Custom stream that wraps TcpClient and NetworkStream.
	/// Used by client handling threads and stream reader.
	/// </summary>
	class AsyncSocketStream : Stream{
		private TcpLogReceiver server;
		private TcpClient client;
		private NetworkStream networkStream;
		private WaitHandle[] waitHandles;
		private IAsyncResult acceptTcpClientResult;

		internal AsyncSocketStream(TcpLogReceiver receiver){
			server = receiver;
			// Slot 1 is filled with the pending read's or write's wait handle on each call, so one
			// stream instance serves one operation at a time.
			waitHandles = new WaitHandle[]{server.canceledEvent, null};
		}

		internal IAsyncResult BeginAccept(){
			acceptTcpClientResult = server.listener.BeginAcceptTcpClient(null, null);
			return acceptTcpClientResult;
		}

		internal bool EndAccept(){
			// This needs the result saved by BeginAccept, so Open must have been called first; it
			// blocks until the accept completes.
			client =  server.listener.EndAcceptTcpClient(acceptTcpClientResult);
			networkStream = client.GetStream();
			return true;
		}


		public override void Close()
		{
			// The null checks let Close run even when no client was ever accepted.
			if (networkStream != null) networkStream.Close();
			if (client != null) client.Close();
		}

		public override bool CanRead
		{
			get { return true;}
		}

		public override bool CanSeek
		{
			get { return false;}
		}

		public override bool CanWrite
		{
			get { return false;}
		}

		public override void Flush()
		{
			throw new System.NotSupportedException();
		}

		public override long Length
		{
			get { throw new System.NotSupportedException();}
		}

		public override long Position
		{
			get { throw new System.NotSupportedException();}
			set	{ throw new System.NotSupportedException();}
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			IAsyncResult arAsyncResult = networkStream.BeginRead(buffer, offset, count, null, null);
			this.waitHandles[1] = arAsyncResult.AsyncWaitHandle;
			// WaitAny returns the index of the first signaled handle. The cancel event is listed
			// first, so it wins when both are signaled.
			switch (WaitHandle.WaitAny(waitHandles))
			{
					// User has canceled
				case 0:
					throw new Exception(StringTable.ReadString(24760));

					// Data ready to read
				case 1:
					return networkStream.EndRead(arAsyncResult);
			}
			throw new Exception(StringTable.ReadString(24781));
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new System.NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new System.NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			IAsyncResult writeResult = networkStream.BeginWrite(buffer,offset,count, null, null);
			this.waitHandles[1] = writeResult.AsyncWaitHandle;
			switch (WaitHandle.WaitAny(waitHandles))
			{
					// User has canceled
				case 0:
					throw new Exception(StringTable.ReadString(24760));

					// Writing is done
				case 1:
					networkStream.EndWrite(writeResult);
					break;
				default:
					throw new Exception(StringTable.ReadString(24781));
			}
		}
	}
}
