/*
 * Holds a flattened, display-oriented copy of an AssetRequest. The copying constructor splits the
 * request path into a file name and a directory, keeps only the file name of the output, and turns
 * Cooked into its inverse, IsSrcRequest. AssetRef rebuilds an asset reference by joining directory
 * and file name with a slash. DateHour and CookDateHour show the stored UTC times as local long
 * time strings. Values are copied once, so later changes to the source request are not reflected
 * here.
 */
using System;
using System.IO;

namespace GarleRen
{
    public class FormattedAssetRequest
    {
        public delegate void OnDpViewFocused(Object _dpView);

        /// <summary>
        /// The default constructor leaves GUID at Guid.Empty, since it is the one identity property
        /// not assigned here.
        /// </summary>
        public FormattedAssetRequest()
        {
            AssetGuid = 0;
            Duration = 0.0;
            Timings = "";

            FileRequested = "";
            FileGenerated = "";
            FilePath = "";
            Date = DateTime.UtcNow;
            Status = RequestStatus.Idle;
            Platform = AssetPlatform.PC;
            ConverterCommandLine = "";
            ConverterStdOutput = "";
            ConverterErrOutput = "";
            Params = "";
            IsSrcRequest = false;
            CookDate = DateTime.MinValue;
            DataType = AssetType.Unknown;
        }


        public FormattedAssetRequest(AssetRequest _req)
        {
            AssetGuid = _req.AssetGuid;
            GUID = _req.GUID;
            Status = _req.Status;
            Date = _req.Date;
            // For example, "textures/rock.png" gives "rock.png" here and "textures" as FilePath
            // below, each passed through Misc.FormatPath.
            FileRequested = Misc.FormatPath(Path.GetFileName(_req.FilePath));
            FileGenerated = Misc.FormatPath(Path.GetFileName(_req.FileOut));
            FilePath = Misc.FormatPath(Path.GetDirectoryName(_req.FilePath));
            Platform = _req.Platform;
            Params = _req.Params;
            ConverterCommandLine = _req.ConverterCommandLine;
            ConverterStdOutput = _req.ConverterStdOutput;
            ConverterErrOutput = _req.ConverterErrOutput;
            // A request that is not cooked is shown as a source request, so IsSrcRequest is always
            // the opposite of the source's Cooked flag at copy time.
            IsSrcRequest = !_req.Cooked;
            CookDate = _req.CookDate;
            DataType = _req.Type;
            Timings = _req.Timings;
            Duration = _req.Duration;
        }


		public CAssetRef AssetRef
		{
            get 
            {
                // The path is rebuilt from the split parts, so it equals the request's original
                // path only as far as Misc.FormatPath and the "/" separator preserve it.
                return new CAssetRef(FilePath + "/" + FileRequested, Params, DataType);
            }
		}


        public Guid GUID { get; set; }

        public long AssetGuid { get; set; }

        public AssetPlatform Platform { get; set; }

        public string FileRequested { get; set; }
        public string FileGenerated { get; set; }

        public DateTime Date { get; set; }
        public RequestStatus Status { get; set; }

        public String ConverterCommandLine { get; set; }
        public String ConverterStdOutput { get; set; }
        public String ConverterErrOutput { get; set; }

        public string DateHour 
        {
            get
            {
                // Date holds UTC, so it is converted to local time before formatting; only the
                // time of day is shown, not the date.
                DateTime dateUtc = this.Date;
                return dateUtc.ToLocalTime().ToLongTimeString();
            }
        }
        public string CookDateHour
        {
            get
            {
                // CookDate defaults to DateTime.MinValue, which is formatted the same way when no
                // cook date was set.
                DateTime dateUtc = this.CookDate;
                return dateUtc.ToLocalTime().ToLongTimeString();
            }
        }


        public string Timings { get; set; }
        public double Duration { get; set; }

		public string FilePath { get ; set; }
        public string Params { get; set; }
        public bool IsSrcRequest { get; set; }
        public DateTime CookDate { get; set; }

        public AssetType DataType { get; set; }
    }
}
