// Stand-in for the TellTailX ActiveX control, a native COM server these machines don't have. The
// named mutex is a lock file in the temp folder and the map file a file there too: Mono's named
// kernel objects are local to one process, files are not.
namespace Stubs
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using TellTailXControl1;

    public class TellTailXStandIn : ControlStandIn, ITellTailX
    {
        private const int LockViolation = unchecked((int)0x80070021);
        private const int MapWait = 1000;
        private const int WatchPeriod = 100;
        /// <summary>
        /// The lock files held by controls of this process. A second control must not open one
        /// of them: closing that handle would drop this process's lock on the file.
        /// </summary>
        private static readonly HashSet<string> HeldLocks = new HashSet<string>();
        /// <summary>
        /// One map access at a time in this process, for the same reason.
        /// </summary>
        private static readonly object MapGate = new object();
        private readonly object watchGate = new object();
        private FileStream mutex;
        private System.Threading.Timer watcher;
        private SynchronizationContext context;
        private int copiesSeen;
        private uint errorCode;

        public TellTailXStandIn() : base(typeof(ITellTailXEvents))
        {
            MapFileName = "";
            MutexName = "";
            Visible = true;
            Enabled = true;
        }

        public string MapFileName { get; set; }
        public bool RestoreMainInstance { get; set; }
        public string MutexName { get; set; }
        public int MutexTimeOut { get; set; }
        public bool AutoKill { get; set; }
        public bool DoubleBuffered { get; set; }
        public bool Visible { get; set; }
        public short Cursor { get; set; }
        public bool Enabled { get; set; }

        /// <summary>
        /// Nothing docks to the stand-in.
        /// </summary>
        public int VisibleDockClientCount
        {
            get { return 0; }
        }

        public string UserString
        {
            get { return GetUserString(); }
            set { SetUserString(value); }
        }

        public void Paint()
        {
            // The stand-in has no window to paint.
        }

        /// <summary>
        /// The first control to take the lock is the main instance and watches the map; a later
        /// one, while the lock stays held for MutexTimeOut ms, is secondary and hands its tail
        /// over.
        /// </summary>
        public bool Execute()
        {
            errorCode = 0;
            if (!TakeLock())
            {
                return false;
            }
            if (mutex == null)
            {
                bool copied = CopyData();
                if (copied && AutoKill)
                {
                    Environment.Exit(0);
                }
                return copied;
            }
            if (UseMap(old => new MapContent()) == null)
            {
                return false;
            }
            copiesSeen = 0;
            context = SynchronizationContext.Current;
            watcher = new System.Threading.Timer(state => Watch(), null, WatchPeriod, WatchPeriod);
            return true;
        }

        public uint GetErrorCode()
        {
            return errorCode;
        }

        public bool InMainInstance()
        {
            return mutex != null;
        }

        /// <summary>
        /// Writes this process's command tail, working folder and program path into the map and
        /// counts the copy, which is what the main's watcher waits for.
        /// </summary>
        public bool CopyData()
        {
            string[] args = Environment.GetCommandLineArgs();
            return UseMap(map =>
            {
                map.Copies++;
                map.CommandTail = string.Join(" ", args.Skip(1));
                map.WorkingDir = Environment.CurrentDirectory;
                map.SecondaryExe = Path.GetFullPath(args[0]);
                return map;
            }) != null;
        }

        public string GetCommandTail()
        {
            return UseMap(null)?.CommandTail;
        }

        public string GetWorkingDir()
        {
            return UseMap(null)?.WorkingDir;
        }

        public string GetSecondaryExe()
        {
            return UseMap(null)?.SecondaryExe;
        }

        public string GetUserString()
        {
            MapContent map = UseMap(null);
            if (map == null)
            {
                return null;
            }
            Events.Raise<ITellTailXEvents>(sink => sink.OnReadUserString());
            return map.UserString;
        }

        public void SetUserString(string NewString)
        {
            if (UseMap(map => { map.UserString = NewString ?? ""; return map; }) != null)
            {
                Events.Raise<ITellTailXEvents>(sink => sink.OnWriteUserString());
            }
        }

        public void Reset()
        {
            watcher?.Dispose();
            watcher = null;
            if (mutex != null)
            {
                lock (HeldLocks)
                {
                    HeldLocks.Remove(mutex.Name);
                    mutex.Dispose();
                }
                mutex = null;
            }
        }

        /// <summary>
        /// Leaves mutex set when this control took the lock, null when another control or process
        /// still held it after MutexTimeOut ms. False when the lock can't be made.
        /// </summary>
        private bool TakeLock()
        {
            try
            {
                if (string.IsNullOrEmpty(MutexName))
                {
                    throw new ArgumentException("MutexName is empty.");
                }
                string path = Path.Combine(Path.GetTempPath(), MutexName + ".lock");
                DateTime deadline = DateTime.UtcNow.AddMilliseconds(MutexTimeOut);
                while (!TryLock(path) && DateTime.UtcNow < deadline)
                {
                    Thread.Sleep(10);
                }
                return true;
            }
            catch (Exception e)
            {
                return Fail(e, sink => sink.OnMutexFailure());
            }
        }

        private bool TryLock(string path)
        {
            lock (HeldLocks)
            {
                if (HeldLocks.Contains(path))
                {
                    return false;
                }
                var file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                try
                {
                    file.Lock(0, 1);
                }
                catch (Exception e)
                {
                    file.Dispose();
                    if (e.HResult == LockViolation)
                    {
                        return false;
                    }
                    throw;
                }
                HeldLocks.Add(path);
                mutex = file;
                return true;
            }
        }

        /// <summary>
        /// Reads the map and, with a change, writes back what the change returns, holding the
        /// map's lock throughout. Null, after OnMapFileFailure, when the map can't be used.
        /// </summary>
        private MapContent UseMap(Func<MapContent, MapContent> change)
        {
            try
            {
                if (string.IsNullOrEmpty(MapFileName))
                {
                    throw new ArgumentException("MapFileName is empty.");
                }
                DateTime deadline = DateTime.UtcNow.AddMilliseconds(MapWait);
                lock (MapGate)
                {
                    using (var file = new FileStream(Path.Combine(Path.GetTempPath(), MapFileName + ".map"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        while (true)
                        {
                            try
                            {
                                file.Lock(0, 1);
                                break;
                            }
                            catch (IOException e) when (e.HResult == LockViolation && DateTime.UtcNow < deadline)
                            {
                                Thread.Sleep(10);
                            }
                        }
                        MapContent map = MapContent.Read(file);
                        if (change != null)
                        {
                            map = change(map);
                            map.Write(file);
                        }
                        return map;
                    }
                }
            }
            catch (Exception e)
            {
                Fail(e, sink => sink.OnMapFileFailure());
                return null;
            }
        }

        private bool Fail(Exception e, Action<ITellTailXEvents> raise)
        {
            errorCode = unchecked((uint)e.HResult);
            Events.Raise(raise);
            return false;
        }

        private void Watch()
        {
            if (!Monitor.TryEnter(watchGate))
            {
                return;
            }
            try
            {
                MapContent map = UseMap(null);
                if (map == null || map.Copies == copiesSeen)
                {
                    return;
                }
                copiesSeen = map.Copies;
                if (context != null)
                {
                    context.Post(state => OnSecondaryInstance(), null);
                }
                else
                {
                    OnSecondaryInstance();
                }
            }
            finally
            {
                Monitor.Exit(watchGate);
            }
        }

        private void OnSecondaryInstance()
        {
            if (RestoreMainInstance)
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.WindowState == FormWindowState.Minimized)
                    {
                        form.WindowState = FormWindowState.Normal;
                    }
                    form.Activate();
                }
            }
            Events.Raise<ITellTailXEvents>(sink => sink.OnSecondaryInstance());
        }

        /// <summary>
        /// What the map file holds: how many copies secondaries made, what the last one sent, and
        /// the user string.
        /// </summary>
        private sealed class MapContent
        {
            public int Copies;
            public string CommandTail = "";
            public string WorkingDir = "";
            public string SecondaryExe = "";
            public string UserString = "";

            public static MapContent Read(Stream stream)
            {
                if (stream.Length == 0)
                {
                    return new MapContent();
                }
                var reader = new BinaryReader(stream);
                return new MapContent
                {
                    Copies = reader.ReadInt32(),
                    CommandTail = reader.ReadString(),
                    WorkingDir = reader.ReadString(),
                    SecondaryExe = reader.ReadString(),
                    UserString = reader.ReadString()
                };
            }

            public void Write(Stream stream)
            {
                stream.SetLength(0);
                var writer = new BinaryWriter(stream);
                writer.Write(Copies);
                writer.Write(CommandTail);
                writer.Write(WorkingDir);
                writer.Write(SecondaryExe);
                writer.Write(UserString);
                writer.Flush();
            }
        }
    }
}
