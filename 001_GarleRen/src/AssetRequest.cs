/*
 * Carries one asset request through processing: the source path, params, type and platform, its
 * status and error, the converter command line and outputs, timing, cooking flags and the data
 * produced. The constructor fills neutral defaults, a fresh GUID and the current UTC time. It also
 * creates an unsignaled ManualResetEvent in ProcessedEventHandle that can be waited on for this
 * request. Clone copies the values into a new request, and IsProcessedStatus tells which statuses
 * count as finished.
 */
using System;
using System.Threading;
using System.Linq;


namespace GarleRen
{
    public class AssetRequest
    {
        public AssetRequest()
        {
            FromEngine = false;
            DisplayInUi = true;
            Error = ErrorCode.NO_ERROR;
            AssetGuid = 0;
            GUID = Guid.NewGuid();
            Duration = 0.0;
            Timings = "";
            Date = DateTime.UtcNow;
            Type = AssetType.Unknown;
            Platform = AssetPlatform.PC;
            FilePath = "";
            FileOut = "";
            Params = "";
            Cooked = false;
            SendData = false;
            ConsumerPort = 0;
            Status = RequestStatus.Idle;
            DoCooking = false;
            CookDate = DateTime.MinValue;
            // This text stays in place until something assigns the real command line, so readers
            // see it instead of an empty string.
            ConverterCommandLine = "not executed.";
            ProcessedEventHandle = new ManualResetEvent(false);
            ConverterStdOutput = "";
            ConverterErrOutput = "";
            IsCookedCallback = null;
        }

        /// <summary>
        /// Every property and IsCookedCallback is copied except ProcessedEventHandle. The clone
        /// keeps the unsignaled event its own constructor made, so setting one request's event does
        /// not release waiters on the other. Data is assigned by reference, so both requests share
        /// the same byte array.
        /// </summary>
        public AssetRequest Clone()
        {
            // The constructor runs before the initializer, so its fresh GUID and timestamp are
            // overwritten by the copied values.
            return new AssetRequest()
            {
                 GUID = this.GUID,
                 Data = this.Data,
                 Error = this.Error,
                 AssetGuid = this.AssetGuid,
                 Duration = this.Duration,
                 Timings = this.Timings,
                 FilePath = this.FilePath,
                 Date = this.Date,
                 Status = this.Status,
                 ConverterCommandLine = this.ConverterCommandLine,
                 ConverterStdOutput = this.ConverterStdOutput,
                 ConverterErrOutput = this.ConverterErrOutput,
                 Params = this.Params,
                 Type = this.Type,
                 Platform = this.Platform,
                 FileOut = this.FileOut,
                 FromEngine = this.FromEngine,
                 Cooked = this.Cooked,
                 SendData = this.SendData,
                 ConsumerPort = this.ConsumerPort,
                 DoCooking = this.DoCooking,
                 CookDate = this.CookDate,
                 DisplayInUi = this.DisplayInUi,
                 IsCookedCallback = this.IsCookedCallback
            };
        }


        /// <summary>
        /// Returns true for Done, DoneFromBuild, Cooked and CookedQ, and false for any other
        /// status, such as Idle.
        /// </summary>
        public static bool IsProcessedStatus(RequestStatus _status)
        {
            RequestStatus[] statusProcessingIsOver = {
                        RequestStatus.Done,
                        RequestStatus.DoneFromBuild,
                        RequestStatus.DoneFromBuild,
                        RequestStatus.Cooked,
                        RequestStatus.CookedQ
                              };


            return statusProcessingIsOver.Contains<RequestStatus>(_status);
        }


		public CAssetRef AssetRef
		{
            // A new CAssetRef is built on every access, so changes made to the returned object do
            // not flow back into this request.
            get { return new CAssetRef(FilePath, Params, Type); }
		}


        public bool FromEngine { get; set; }
        public bool DisplayInUi { get; set; }

        public byte[] Data { get; set; }
        public ErrorCode Error { get; set; }

        public Guid GUID { get; set; }

        public long AssetGuid { get; set; }
        public DateTime Date { get; set; }

        public AssetType Type { get; set; }
        public AssetPlatform Platform { get; set; }

        public string FilePath { get; set; }
        public string Params { get; set; }

        public bool Cooked { get; set; }
        public bool SendData { get; set; }

        public DateTime CookDate { get; set; }
        public String ConverterCommandLine { get; set; }

        public int ConsumerPort { get; set; }

        public string FileOut { get; set; }

        public RequestStatus Status { get; set; }

       
        public String ConverterStdOutput { get; set; }
        public String ConverterErrOutput { get; set; }

        public string Timings { get; set; }
        public double Duration { get; set; }

        public ManualResetEvent ProcessedEventHandle { get; set; }
        public bool DoCooking { get; set; }

 

        /// <summary>
        /// A public field rather than a property; the constructor leaves it null and Clone copies
        /// the delegate reference.
        /// </summary>
        public OnCookedCallback IsCookedCallback;

    }
}
