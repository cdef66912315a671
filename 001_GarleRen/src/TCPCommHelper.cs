/*
 * Static helpers that move integers, strings and files over TCP and keep registries of the server
 * and client connections they open. Integers go as 4 BitConverter bytes in this machine's byte
 * order, and strings as a 4-byte length followed by that many UTF-8 bytes. File contents go as an
 * 8-byte length followed by the raw bytes. SendFiles and ReadFiles build on these: a file count,
 * then, for each file, a JSON-serialized CAssetRef string and its content blob, so both sides must
 * call them in matching order. StartServer, AcceptClient and ConnectToServer add to the shared
 * lists, which CloseAllConnections empties.
 */
using System;
using System.Text;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading;
using System.Linq;
using System.Net.NetworkInformation;

namespace GarleRen
{
    public class TcpCommHelper
    {
        /// <summary>
        /// Upper bound for one chunk when streaming strings and files, and for initial buffer
        /// sizes; larger payloads move as several reads or writes of at most 64 KiB.
        /// </summary>
        const int FILE_STREAM_PACKAGE_MAX_SIZE = 65536;

        public static int READ_WRITE_STREAM_TIMEOUT = 0;

        /// <summary>
        /// Registries filled by StartServer, ConnectToServer and AcceptClient and emptied by
        /// CloseAllConnections; they are static, so every caller in the process shares them.
        /// </summary>
        static List<ServerConnection> s_serverConnections = new List<ServerConnection>();
        static List<TcpClientConnection> s_clientConnections = new List<TcpClientConnection>();


        /// <summary>
        /// Returns the shared list itself, not a copy, so a caller enumerating it must not open or
        /// close connections meanwhile, because a List fails enumeration once it changes.
        /// </summary>
        public static IEnumerable<ServerConnection> ServerConnections
        {
            get
            {
                return s_serverConnections;
            }
        }


        public static IEnumerable<TcpClientConnection> ClientConnections
        {
            get
            {
                return s_clientConnections;
            }
        }


        /// <summary>
        /// Closes every client first and then every server, logging rather than propagating each
        /// failure so one bad connection does not stop the rest. Both lists are then cleared, even
        /// of connections whose Close threw. Returns true if at least one Close finished without
        /// throwing, and false when both lists were empty or every Close failed.
        /// </summary>
        public static bool CloseAllConnections()
        {
            bool bClosedSomthing = false;

            s_clientConnections.ForEach(co =>
                {
                    try
                    {
                        co.Close();
                        bClosedSomthing = true;
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.LogError(ex.ToString());
                    }
                });

            s_serverConnections.ForEach(co =>
            {
                try
                {
                    co.Close();
                    bClosedSomthing = true;
                }
                catch (Exception ex)
                {
                    ErrorHandler.LogError(ex.ToString());
                }
            });

            s_clientConnections.Clear();
            s_serverConnections.Clear();

            return bClosedSomthing;
        }

        /// <summary>
        /// Resolves a host name through DNS and takes the first address returned; a failed lookup
        /// is logged and, like an empty result, yields IPAddress.None.
        /// </summary>
        public static IPAddress GetIpFromHostName(string hostName)
        {
            IPAddress iPAddress = IPAddress.None;

            try
            {
                IPAddress[] addresslist = Dns.GetHostAddresses(hostName);

                if (addresslist.Length > 0)
                {
                    iPAddress = addresslist.First<IPAddress>();
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex.ToString());
            }

            return iPAddress;
        }

        /// <summary>
        /// Turns the text into an address in three steps. "any", in any letter case, gives
        /// IPAddress.Any. A literal IPv4 or IPv6 address is parsed directly. Anything else falls
        /// back to a DNS lookup, which gives IPAddress.None when it fails.
        /// </summary>
        private static IPAddress ParseIp(string _szIp)
        {
            IPAddress serverIpAdr = IPAddress.Any;

            if (_szIp.ToLower() != "any")
            {
                bool bParseIpOk = false;

                try
                {
                    serverIpAdr = IPAddress.Parse(_szIp); 
                    bParseIpOk = true;
                }
                catch (System.Exception)
                {

                }


                if (!bParseIpOk)
                {
                    serverIpAdr = GetIpFromHostName(_szIp);
                }
            }

            return serverIpAdr;

        }


        /// <summary>
        /// Checks only sockets currently listening for TCP on this machine, on any local address. A
        /// port held only by an outgoing or accepted connection still counts as available, and the
        /// answer can change before the caller binds.
        /// </summary>
        public static bool IsPortAvailable(int _port)
        {
            bool bIsIpPortAvailable = true;
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] endpoints = ipGlobalProperties.GetActiveTcpListeners();

            foreach (IPEndPoint endpoint in endpoints)
            {
                if (endpoint.Port == _port)
                {
                    bIsIpPortAvailable = false;
                    break;
                }
            }

            return bIsIpPortAvailable;
        }


        /// <summary>
        /// Returns client IP
        /// </summary>
        public static string GetClientIp(TcpClientConnection _clientCo)
        {
            string clientIp = "";

            try
            {
                // Reads the peer's address from the socket's remote endpoint; if the socket is
                // closed or missing, the exception is logged and an empty string is returned.
                clientIp = ((IPEndPoint)_clientCo.ClientTcp.Client.RemoteEndPoint).Address.ToString();
            }
            catch (Exception ex)
            {
                ErrorHandler.LogError(ex.ToString());
            }

            return clientIp;
        }


        /// <summary>
        /// Get local IP
        /// </summary>
        public static string GetLocalIp()
        {
            IPHostEntry host;
            string localIP = "?";
            host = Dns.GetHostEntry(Dns.GetHostName());
            // localIP is overwritten on each match, so the last IPv4 (InterNetwork) entry in the
            // host's address list wins; with no IPv4 address the result stays "?". Exceptions from
            // the DNS calls are not caught here.
            foreach (IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily.ToString() == "InterNetwork")
                {
                    localIP = ip.ToString();
                }
            }

            return localIP;
        }



        /// <summary>
        /// Reads until the buffer is full or the stream ends, as a length may come in more than
        /// one segment; returns the number of bytes read.
        /// </summary>
        public static int ReadFull(Stream _stream, Byte[] _buffer)
        {
            int iBytesRead = 0;
            int iRead;
            // A Read of 0 means the peer closed the stream, which ends the loop with a short count
            // instead of waiting; callers compare the count with the buffer length.
            while (iBytesRead < _buffer.Length && (iRead = _stream.Read(_buffer, iBytesRead, _buffer.Length - iBytesRead)) > 0)
            {
                iBytesRead += iRead;
            }
            return iBytesRead;
        }

        /// <summary>
        /// Read an integer from network stream
        /// </summary>
        public static ErrorCode ReadValueFromStream(NetworkStream _stream, out int _value)
        {
            ErrorCode err = ErrorCode.NO_ERROR;
            _value = 0;

            try
            {
                // Four bytes are decoded with BitConverter in this machine's byte order, matching
                // WriteValueToStream(int) on the sending side. A short read or an exception leaves
                // _value at 0 and returns NETWORK_READ_STREAM_ERROR.
                Byte[] readBuffer = new byte[sizeof(int) / sizeof(byte)];
                int iBytesRead = ReadFull(_stream, readBuffer);

                if (iBytesRead == sizeof(int) / sizeof(byte))
                {
                    _value = BitConverter.ToInt32(readBuffer, 0);
                }
                else
                {
                    err = ErrorCode.NETWORK_READ_STREAM_ERROR;
                    ErrorHandler.LogError(err);
                }
            }
            catch (Exception ex)
            {
                err = ErrorCode.NETWORK_READ_STREAM_ERROR;
                ErrorHandler.LogError(err.ToString() + "\n" + ex.ToString());
            }

            return err;
        }


        /// <summary>
        /// Read a string from network stream 
        /// </summary>
        public static ErrorCode ReadValueFromStream(NetworkStream _stream, out string _value)
        {
            ErrorCode err = ErrorCode.NO_ERROR;
            _value = null;

            try
            {

                Int32 iStringSize = 0;
                // The length prefix comes first. A failed prefix read keeps its error code, and a
                // negative length is rejected before it can size the buffers.
                err = ReadValueFromStream(_stream, out iStringSize);

                if (err == ErrorCode.NO_ERROR && iStringSize < 0)
                {
                    err = ErrorCode.NETWORK_READ_STREAM_ERROR;
                    ErrorHandler.LogError(err);
                }

                if (err == ErrorCode.NO_ERROR)
                {
                    // The buffer is capped at 64 KiB. A 100000-byte string is read as at most
                    // 65536 bytes and then the remaining 34464, with more reads if the network
                    // returns less each time. A length of 0 skips the loop and yields an empty
                    // string.
                    int chunkSize = Math.Min(iStringSize, FILE_STREAM_PACKAGE_MAX_SIZE);
                    MemoryStream readStream = new MemoryStream(chunkSize);
                    Byte[] readBuffer = new byte[chunkSize];
                    int bytesReaded = 0;

                    int timeRemaining = int.MaxValue;
                    while (bytesReaded < iStringSize && timeRemaining > 0)
                    {
                        int iRead = _stream.Read(readBuffer, 0, Math.Min(readBuffer.Length, iStringSize - bytesReaded));
                        // A Read of 0 or less means the peer closed; breaking here leaves
                        // bytesReaded short, which the check below turns into
                        // NETWORK_READ_STREAM_ERROR.
                        if (iRead <= 0)
                        {
                            break;
                        }
                        readStream.Write(readBuffer, 0, iRead);
                        bytesReaded += iRead;
                    }

                    if (bytesReaded == iStringSize)
                    {
                        // Decoding only after all bytes have arrived keeps intact any multi-byte
                        // UTF-8 character that straddles a chunk boundary.
                        _value = System.Text.Encoding.UTF8.GetString(readStream.ToArray());
                    }
                    else
                    {
                        err = ErrorCode.NETWORK_READ_STREAM_ERROR;
                        ErrorHandler.LogError(err);
                    }
                }
            }
            catch (Exception ex)
            {
                err = ErrorCode.NETWORK_READ_STREAM_ERROR;
                ErrorHandler.LogError(err.ToString() + "\n" + ex.ToString());
            }

            return err;
        }



        public static ErrorCode ReadValueFromStream(TcpClientConnection _clientCo, out int _value)
        {
            // SERVER_CONNECTION_ERROR is returned only if the call itself throws; otherwise the
            // inner overload's own code comes back.
            ErrorCode err = ErrorCode.SERVER_CONNECTION_ERROR;
            _value = 0;

            try
            {
                err = ReadValueFromStream(_clientCo.NetStream, out _value);
            }
            catch(Exception ex)
            {
                ErrorHandler.LogError("ReadValueFromStream " + ex.ToString());
            } 

            return err;
        }



        public static ErrorCode ReadValueFromStream(TcpClientConnection _clientCo, out string _value)
        {
            // Same pattern as the int overload: the default is returned only if the call throws,
            // and _value stays null on any failure.
            ErrorCode err = ErrorCode.SERVER_CONNECTION_ERROR;
            _value = null;

            try
            {
                err = ReadValueFromStream(_clientCo.NetStream, out _value);
            } 
            catch(Exception ex)
            {
                ErrorHandler.LogError("ReadValueFromStream " + ex.ToString());
            }

            return err;
        }



        public static ErrorCode WriteValueToStream(TcpClientConnection _clientCo, int value)
        {
            ErrorCode err = ErrorCode.SERVER_CONNECTION_ERROR;

            try
            {
				// Writes the 4 BitConverter bytes in machine byte order, the format
				// ReadValueFromStream(int) expects; any write failure becomes
				// NETWORK_WRITE_STREAM_ERROR.
				Byte[] sendBytes = BitConverter.GetBytes(value);
                _clientCo.NetStream.Write(sendBytes, 0, sendBytes.Length);
                err = ErrorCode.NO_ERROR;
            }
            catch (Exception ex)
            {
                err = ErrorCode.NETWORK_WRITE_STREAM_ERROR;
                ErrorHandler.LogError(ex.ToString());
            }

            return err;
        }


        public static ErrorCode WriteValueToStream(TcpClientConnection _clientCo, string value)
        {
            ErrorCode err = ErrorCode.NO_ERROR;
            // A null or empty value is only logged here. An empty string still goes out as a zero
            // length with no bytes. A null makes Encoding.GetBytes throw, which the catch below
            // turns into NETWORK_WRITE_STREAM_ERROR.
            if (value == null || value.Length == 0)
            {
                ErrorHandler.LogError("Trying to write a null value in stream");
            }

            try
            {
                // The prefix is the UTF-8 byte count, not the character count, because non-ASCII
                // characters take several bytes. It is sent before the bytes so the reader knows
                // how many to collect.
                Byte[] sendBytes = Encoding.UTF8.GetBytes(value);
                WriteValueToStream(_clientCo, sendBytes.Length);
                _clientCo.NetStream.Write(sendBytes, 0, sendBytes.Length);
                err = ErrorCode.NO_ERROR;
            }
            catch (Exception ex)
            {
                err = ErrorCode.NETWORK_WRITE_STREAM_ERROR;
                ErrorHandler.LogError(ex.ToString());
            }

            return err;
        }


        public static ErrorCode ReadFiles(TcpClientConnection _clientCo, List<CAssetRef> _readFiles)
        {
            ErrorCode err = ErrorCode.NO_ERROR;
            // The list is cleared first, so on return it holds only files read by this call,
            // including those read before an error stopped the loop.
            _readFiles.Clear();

            if (!_clientCo.Connected)
            {
                err = ErrorCode.SERVER_CONNECTION_ERROR;
            }
            else
            {
                Int32 iNumFiles = 0;
                // The first value is the file count written by SendFiles; a count of 0 or less
                // reads nothing and returns NO_ERROR.
                err = ReadValueFromStream(_clientCo, out iNumFiles);

                if (err == ErrorCode.NO_ERROR)
                {
                    ErrorHandler.Log("ReadFiles : Files Count = " + iNumFiles);

                    for (int iFile = 0; iFile < iNumFiles; iFile++)
                    {
                        CAssetRef assetRef = null;
                        string value = "";
                        // Each file is a JSON string describing the CAssetRef, followed by its
                        // content blob; a failed string read stops the loop with that error.
                        err = ReadValueFromStream(_clientCo, out value);

                        if (err != ErrorCode.NO_ERROR)
                        {
                            break;
                        }

                        // A JSON or clone failure is caught below and logged, and that entry is
                        // skipped while the loop goes on to the next file; err keeps its last
                        // value.
                        try
                        {
                            assetRef = JsonConvert.DeserializeObject<CAssetRef>(value);
                            Byte[] data = null;
                            ErrorHandler.Log("[TCPCOM] Reading file (" + assetRef.FilePath + ")");
                            err = ReadFileStreamEx(_clientCo, out data);
                            if (err != ErrorCode.NO_ERROR)
                            {
                                break;
                            }
                            ErrorHandler.Log("[TCPCOM] Read file ("+ assetRef.FilePath +")");

                            CAssetRef readedAssetRef = (CAssetRef)assetRef.Clone();                                
                            // The content goes onto the object returned by Clone, and that object
                            // is what the list receives.
                            readedAssetRef.Data = data;
                            _readFiles.Add(readedAssetRef);
                            ErrorHandler.Log("ReadFiles : File (" + (iFile+1) + "/" + iNumFiles + ") ¨Path = " + assetRef.FilePath);

                        }
                        catch (Exception ex)
                        {
                            ErrorHandler.LogError("ReadFiles failed " + ex.ToString());
                        }
                    }
                }
            }

            return err;

        }





        public static ErrorCode SendFiles(TcpClientConnection _clientCo, ICollection<CAssetRefFile> _files)
        {
            ErrorCode err = ErrorCode.NO_ERROR;

            if (!_clientCo.Connected)
            {
                err = ErrorCode.SERVER_CONNECTION_ERROR;
            }
            else
            {
                // The count goes first, matching the order ReadFiles reads: the count, then, for
                // each file, a JSON CAssetRef string and its content blob.
                err = WriteValueToStream(_clientCo, _files.Count);
                int iFile = 0;
                if (err == ErrorCode.NO_ERROR)
                {
                    foreach (CAssetRefFile filePath in _files)
                    {
                        err = WriteValueToStream(_clientCo, JsonConvert.SerializeObject(filePath.AssetRef));

                        // If the JSON write fails, the blob is not sent and the loop moves on to
                        // the next file, whose result then replaces err.
                        if (err == ErrorCode.NO_ERROR)
                        {
                            // The pre-increment makes the number 1-based in the log, for example
                            // (1/3) for the first of three files; the later "Sent" log reuses that
                            // value.
                            ErrorHandler.Log("[TCPCOM] Sending file (" + ++iFile + "/" + _files.Count + ") (" + filePath.FilePath + ")");

                            byte[] fileData = filePath.AssetRef.Data;

                            // In-memory Data is sent when present; otherwise the file at FilePath
                            // is streamed from disk, so each entry needs one or the other.
                            if (fileData != null)
                            {
                                err = SendFileStreamEx(_clientCo, fileData);

                            }
                            else
                            {
                                err = SendFileStreamEx(_clientCo, filePath.FilePath);
                            }

                            // The first failed blob stops the loop, and its error is what the
                            // method returns.
                            if (err != ErrorCode.NO_ERROR)
                            {
                                break;
                            }

                            ErrorHandler.Log("[TCPCOM] Sent file (" + iFile + "/" + _files.Count + ") (" + filePath.FilePath + ")");

                        }
                    }
                }
            }

            return err;
        }


        public static ErrorCode SendFileStreamEx(TcpClientConnection _clientCo, byte[] fileData)
        {
            ErrorCode err = ErrorCode.NO_ERROR;

            if (!_clientCo.Connected)
            {
                err = ErrorCode.SERVER_CONNECTION_ERROR;
            }
            else
            {
                try
                {
                    // The length is a long, so BitConverter yields 8 bytes, the size prefix
                    // ReadFileStreamEx reads before the content. A null fileData throws and comes
                    // back as NETWORK_ERROR.
                    long fileLen = fileData.Length;
                    Byte[] value = BitConverter.GetBytes(fileLen);

                    // write file stream size
                    _clientCo.NetStream.Write(value, 0, sizeof(UInt64) / sizeof(byte));// !! known bug : force to "Read" part of sizeof(Int64) !!

                    _clientCo.NetStream.Write(fileData, 0, fileData.Length);

                }
                catch (Exception ex)
                {
                    ErrorHandler.LogError(ex.ToString());
                    err = ErrorCode.NETWORK_ERROR;
                }
            }

            return err;
        }

        public static ErrorCode SendFileStreamEx(TcpClientConnection _clientCo, string filePath)
        {
            ErrorCode err = ErrorCode.NO_ERROR;

            if (!_clientCo.Connected)
            {
                err = ErrorCode.SERVER_CONNECTION_ERROR;
            }
            else
            {

                try
                {
                    // The file length is taken once, at open time, and sent as the 8-byte prefix
                    // before any content; the reader relies on it to know where the blob ends.
                    FileStream fsFile = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                    long fileLen = fsFile.Length;
                    Byte[] value = BitConverter.GetBytes(fileLen);

                    // write file stream size
                    _clientCo.NetStream.Write(value, 0, sizeof(UInt64) / sizeof(byte));// !! known bug : force to "Read" part of sizeof(Int64) !!

                    int iBytesRead = 0;
                    long totalBytesSent = 0;
                    // Copies chunks of at most 64 KiB until Read returns 0; for example, a
                    // 150000-byte file goes out as 65536, 65536 and 18928 bytes.
                    do
                    {
                        Byte[] bufferData = new byte[FILE_STREAM_PACKAGE_MAX_SIZE];
                        iBytesRead = fsFile.Read(bufferData, 0, FILE_STREAM_PACKAGE_MAX_SIZE);   // note : different of ReadFileStream !!

                        if (iBytesRead > 0)
                        {
                            _clientCo.NetStream.Write(bufferData, 0, iBytesRead);
                            totalBytesSent += iBytesRead;
                        }

                    } while (iBytesRead > 0);

                    fsFile.Close();

                    // If the file grew or shrank after its length was taken, the sent byte count
                    // no longer matches the prefix and the call reports
                    // NETWORK_WRITE_STREAM_ERROR.
                    if (totalBytesSent != fileLen)
                    {
                        err = ErrorCode.NETWORK_WRITE_STREAM_ERROR;
                    }
                }
                catch (Exception ex)
                {
                    // A missing or unreadable file, or a socket failure, ends up here as
                    // NETWORK_ERROR.
                    ErrorHandler.LogError(ex.ToString());
                    err = ErrorCode.NETWORK_ERROR;
                    ErrorHandler.LogError("Write file stream failed !");
                }
            }

            return err;

        }



        /// <summary>
        /// Reads one blob written by SendFileStreamEx. The first pass of the loop reads the 8-byte
        /// length prefix, and later passes read content chunks until that many bytes have been
        /// collected.
        /// </summary>
        public static ErrorCode ReadFileStreamEx(TcpClientConnection _clientCo, out Byte[] _fileData)
        {
            ErrorCode err = ErrorCode.NO_ERROR;
            _fileData = null;


            if (!_clientCo.Connected)
            {
                err = ErrorCode.SERVER_CONNECTION_ERROR;
            }
            else
            {
                long bytesRead = 0;
                long loop = 0;
                long iFileStreamSize = 0;
                Byte[] readFileBuffer = new byte[sizeof(UInt64) / sizeof(byte)];
                MemoryStream fileStream = null;

                int rc = 0;
                try
                {
                    do
                    {
                        if (loop == 0)
                        {
                            // A short header or a negative size stops the read here.
                            int headerRead = ReadFull(_clientCo.NetStream, readFileBuffer);
                            iFileStreamSize = BitConverter.ToInt64(readFileBuffer, 0);
                            if (headerRead != readFileBuffer.Length || iFileStreamSize < 0)
                            {
                                err = ErrorCode.NETWORK_READ_STREAM_ERROR;
                                ErrorHandler.LogError("Read file stream failed !");
                                break;
                            }
                            // The memory stream's starting capacity is capped at 64 KiB and grows
                            // as chunks arrive, so a large announced size is not allocated all at
                            // once.
                            fileStream = new MemoryStream((int)Math.Min(iFileStreamSize, FILE_STREAM_PACKAGE_MAX_SIZE));
                        }
                        else
                        {
                            // Each read asks for at most 64 KiB and never more than what remains.
                            // For example, 150000 bytes take at least three reads (65536, 65536,
                            // then 18928), and more when the network returns less.
                            int iBytesToRead = (int)Math.Min(FILE_STREAM_PACKAGE_MAX_SIZE, iFileStreamSize - bytesRead);

                            Byte[] bufferData = new byte[FILE_STREAM_PACKAGE_MAX_SIZE];
                            rc = _clientCo.NetStream.Read(bufferData, 0, iBytesToRead);

                            // A closed peer (Read returning 0) or a read past the announced size
                            // stops the loop with NETWORK_READ_STREAM_ERROR.
                            if (rc <= 0 || rc + bytesRead > iFileStreamSize)
                            {

                                err = ErrorCode.NETWORK_READ_STREAM_ERROR;
                                ErrorHandler.LogError("Read file stream failed !");
                                break;
                            }

                            fileStream.Write(bufferData, 0, rc);
                            bytesRead += rc;

                        }

                        // With a size of 0, the loop ends right after the header pass and the
                        // result is an empty array with NO_ERROR.
                        loop++;

                    } while (bytesRead < iFileStreamSize);
                }
                catch (Exception ex)
                {
                    ErrorHandler.LogError(ex.ToString());
                    err = ErrorCode.NETWORK_READ_STREAM_ERROR;
                    ErrorHandler.LogError("Read file stream failed !");
                }

                // Whatever was collected is returned even on error, so after a failure _fileData
                // can hold a partial blob; the error code tells whether it is complete.
                if (fileStream != null)
                {
                    _fileData = fileStream.ToArray();
                }

                // This final check also catches early exits, such as a closed peer, where
                // bytesRead falls short of the announced size.
                if (bytesRead != iFileStreamSize)
                {
                    ErrorHandler.LogError("[TCPCOM] Read stream size is different than file size!");
                    err = ErrorCode.NETWORK_READ_STREAM_ERROR;
                    ErrorHandler.LogError("Read file stream failed !");
                }
            }

            return err;
        }




        /// <summary>
        /// Sends one ICMP echo with a one-byte payload and waits up to timeout milliseconds; only a
        /// Success reply returns true. Exceptions from Ping.Send are not caught here.
        /// </summary>
        public static bool PingAddress(IPAddress address, int timeout)
        {
            string ipStringAddress = address.ToString();

            if (ipStringAddress == "0.0.0.0")
            {
                return false;      // the ipv4 addresse "any" is not routable
            }

            Ping ping = new Ping();
            PingOptions pingOptions = new PingOptions();
            pingOptions.DontFragment = false;

            Byte[] buffer = new byte[1];

            PingReply pingReply = ping.Send(address, timeout, buffer, pingOptions);

            return pingReply.Status == IPStatus.Success;
        }


        /// <summary>
        /// Opens a client connection with a bounded wait. An empty name or port 0 fails at once.
        /// Otherwise the connect runs asynchronously and is abandoned after timeOut milliseconds
        /// (10000 by default). On success the connection is registered in s_clientConnections.
        /// </summary>
        public static ErrorCode ConnectToServer(string _serverName, int _serverPort,
            out TcpClientConnection _tcpClient, int timeOut = 10000, bool verbose = true)
        {
            ErrorCode err = ErrorCode.NO_ERROR;
            _tcpClient = null;

            if (!String.IsNullOrEmpty(_serverName) && _serverPort != 0)
            {
                try
                {
                    bool doConnectProcess = true;
                    if (doConnectProcess)
                    {
                        TcpClient clientSocket = new TcpClient();

                        // do not use _clientSocket.Connect to avoid the default timeOut (23 sec!)
                        IAsyncResult result = clientSocket.BeginConnect(_serverName, _serverPort, null, null);

                        WaitHandle waitHandle = result.AsyncWaitHandle;

                        try
                        {
                            // On timeout the socket is closed and a TimeoutException is thrown
                            // into the catch below, so timeouts and refused connections both give
                            // SERVER_CONNECTION_ERROR.
                            if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromMilliseconds(timeOut), false))
                            {
                                clientSocket.Close();
                                throw new TimeoutException();
                            }

                            // EndConnect completes the attempt and rethrows any error the connect
                            // hit, such as a refused connection or an unknown host.
                            clientSocket.EndConnect(result);
                        }
                        catch (Exception ex)
                        {
                            if (verbose)
                            {
                                ErrorHandler.LogError("Connection to '" + _serverName + ":" + _serverPort + "' failed :\n" + ex.ToString());
                            }
                            
                            err = ErrorCode.SERVER_CONNECTION_ERROR;
                        }
                        finally
                        {
                            // The wait handle is closed whatever the outcome, releasing its OS
                            // handle.
                            waitHandle.Close();
                        }

                        if (err == ErrorCode.NO_ERROR)
                        {
                            // -1 for both timeouts means reads and writes on this connection wait
                            // indefinitely.
                            _tcpClient = new TcpClientConnection(_serverName, _serverPort, clientSocket, -1, -1);
                            s_clientConnections.Add(_tcpClient);
                        }

                    }
                    else
                    {
                        if (verbose)
                        {
                            ErrorHandler.LogError("Connection to '" + _serverName + ":" + _serverPort + "' failed.");
                        }

                        err = ErrorCode.SERVER_CONNECTION_ERROR;
                    }

                }
                catch (Exception ex)
                {
                    if (verbose)
                    {
                        ErrorHandler.LogError("Connection to '" + _serverName + ":" + _serverPort + "' failed :\n" + ex.ToString());
                    }
                    
                    err = ErrorCode.SERVER_CONNECTION_ERROR;
                }
            }
            else
            {
                err = ErrorCode.SERVER_CONNECTION_ERROR;
            }

            return err;

        }


        /// <summary>
        /// Binds a listener on every local interface at _port and starts it; only a started
        /// listener is added to s_serverConnections.
        /// </summary>
        public static ErrorCode StartServer(int _port, out ServerConnection _serverCo)
        {
            ErrorCode errCode = ErrorCode.NO_ERROR;
            _serverCo = null;

            try
            {
                _serverCo = new ServerConnection(_port);
                _serverCo.Listener.Start();

                s_serverConnections.Add(_serverCo);

            }
            catch (Exception ex)
            {
                // If Start fails after the constructor ran, _serverCo still refers to the
                // unstarted, unregistered connection, so the returned code, not a null check,
                // tells whether the server runs.
                errCode = ErrorCode.SART_SERVER_ERROR;
                ErrorHandler.LogError(ex.ToString());

                SocketException sockEx = ex as SocketException;
                // AddressAlreadyInUse gets an extra hint pointing at netstat, to find which
                // process holds the port.
                if (sockEx != null && sockEx.SocketErrorCode == SocketError.AddressAlreadyInUse)
                {
                    ErrorHandler.LogError(string.Format("Could not start server on port : {0} (You can check usage using windows command line 'netstat -b -a'", _port));
                }
            }

            return errCode;
        }


        public static ErrorCode AcceptClient(ServerConnection _serverCo, out TcpClientConnection _clientConnection)
        {
            ErrorCode errCode = ErrorCode.NO_ERROR;
            _clientConnection = null;

            try
            {
                // Blocks until a client connects. The new connection records this machine's IPv4
                // address and the listening port as its server name and port, and is registered so
                // CloseAllConnections can close it.
                TcpClient clientSocket = _serverCo.Listener.AcceptTcpClient();
                _clientConnection = new TcpClientConnection(GetLocalIp(), _serverCo.Port, clientSocket, -1, -1);

                s_clientConnections.Add(_clientConnection);

                Console.WriteLine("Connection accepted from " + GetClientIp(_clientConnection));

            }
            catch (Exception ex)
            {
                errCode = ErrorCode.SERVER_CONNECTION_ERROR;
                ErrorHandler.LogError(ex.ToString());
            }

            return errCode;

        }
    }
}
