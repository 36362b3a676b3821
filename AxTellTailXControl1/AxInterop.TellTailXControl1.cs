/*
 * Hosts a COM ActiveX control in Windows Forms through AxHost, so that it can be placed on a form
 * and used from managed code. AxHost calls AttachInterfaces to store the control's interface in
 * ocx, and calls CreateSink and DetachSink to connect and disconnect an event multicaster. Nearly
 * every property and method checks ocx and then forwards the call. If ocx is still null, the
 * member throws InvalidActiveXStateException; Enabled instead falls back to the managed base
 * state. COM events arrive on AxTellTailXEventMulticaster, which calls the internal Raise methods
 * on the host, and those raise the public EventHandler events with the host as sender.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxTellTailXControl1
{
    /// <summary>
    /// Makes OnSecondaryInstance the event the designer wires up when the control is
    /// double-clicked.
    /// </summary>
    [DefaultEvent("OnSecondaryInstance")]
    [DesignTimeVisible(true)]
    [AxHost.Clsid("{e902b86b-3432-4a44-942b-764480c24282}")]
    public class AxTellTailX : AxHost
    {
        /// <summary>
        /// Interface pointer to the hosted control; it stays null until AttachInterfaces succeeds,
        /// and every member below checks it before forwarding a call.
        /// </summary>
        TellTailXControl1.ITellTailX ocx = null;

        /// <summary>
        /// Created by CreateSink; this is the sink object whose ITellTailXEvents methods forward
        /// each COM event to the Raise methods of this host.
        /// </summary>
        AxTellTailXEventMulticaster eventMulticaster;
        /// <summary>
        /// Holds the connection-point link made in CreateSink; DetachSink disconnects through it,
        /// and it stays null if the cookie was never created.
        /// </summary>
        AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// The CLSID passed to the base must match the AxHost.Clsid attribute on the class so the
        /// host creates the same COM control.
        /// </summary>
        public AxTellTailX() : base("e902b86b-3432-4a44-942b-764480c24282")
        {
        }

        /// <summary>
        /// -514 is the standard COM dispatch id for the stock Enabled property, so this override
        /// pairs the Windows Forms Enabled with the control's stock one.
        /// </summary>
        [DispId(-514)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(true)]
        public override bool Enabled
        {
            get
            {
                // Reads from the control only once it exists and its properties are valid;
                // otherwise it falls back to the managed base state.
                if (ocx != null && PropsValid())
                {
                    return ocx.Enabled;
                }
                else
                {
                    return base.Enabled;
                }
            }
            set
            {
                // Sets the managed state first so Enabled is kept even before the control is
                // created; the control is updated only when ocx is present.
                base.Enabled = value;
                // Only the COM side is guarded here, because base.Enabled has already taken the
                // value whether or not the control exists yet.
                if (ocx != null)
                {
                    ocx.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Like every property and method after it, this forwards straight to ocx. When ocx is null
        /// it throws InvalidActiveXStateException, naming the member and whether a get, set or
        /// method call failed. Hidden serialization keeps the designer from writing the value into
        /// form code.
        /// </summary>
        [DispId(12)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string MapFileName
        {
            get
            {
                if (ocx == null)
                {
                    // PropertyGet here and PropertySet in the setter let the exception report
                    // which direction of access was tried before the control existed.
                    throw new AxHost.InvalidActiveXStateException("MapFileName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.MapFileName;
            }
            set
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MapFileName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.MapFileName = value;
            }
        }

        /// <summary>
        /// No value is cached in the wrapper, so unlike Enabled a set made before the control is
        /// created throws instead of being remembered for later.
        /// </summary>
        [DispId(13)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool RestoreMainInstance
        {
            get
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("RestoreMainInstance", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.RestoreMainInstance;
            }
            set
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("RestoreMainInstance", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.RestoreMainInstance = value;
            }
        }

        [DispId(14)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string MutexName
        {
            get
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MutexName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.MutexName;
            }
            set
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MutexName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.MutexName = value;
            }
        }

        /// <summary>
        /// The int is forwarded with no range check, so any value, zero or negative included,
        /// reaches the control unchanged.
        /// </summary>
        [DispId(15)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual int MutexTimeOut
        {
            get
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MutexTimeOut", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.MutexTimeOut;
            }
            set
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("MutexTimeOut", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.MutexTimeOut = value;
            }
        }

        /// <summary>
        /// The string is passed through both ways without validation or copying logic in the
        /// wrapper; any rules on its content belong to the control.
        /// </summary>
        [DispId(16)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string UserString
        {
            get
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("UserString", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.UserString;
            }
            set
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("UserString", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.UserString = value;
            }
        }

        [DispId(17)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool AutoKill
        {
            get
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AutoKill", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.AutoKill;
            }
            set
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("AutoKill", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.AutoKill = value;
            }
        }

        /// <summary>
        /// This public member hides the inherited protected Control.DoubleBuffered. Through an
        /// AxTellTailX reference it reads and writes the COM control's setting, not the Windows
        /// Forms double-buffering flag. Browsable false keeps it out of the property grid.
        /// </summary>
        [DispId(18)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual bool DoubleBuffered
        {
            get
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DoubleBuffered", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DoubleBuffered;
            }
            set
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("DoubleBuffered", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DoubleBuffered = value;
            }
        }

        /// <summary>
        /// Read-only: the wrapper offers no setter, so assigning the value is a compile error.
        /// </summary>
        [DispId(19)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual int VisibleDockClientCount
        {
            get
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("VisibleDockClientCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.VisibleDockClientCount;
            }
        }

        /// <summary>
        /// The Ctl prefix separates this member from the host's own Visible; Browsable false keeps
        /// it out of the property grid.
        /// </summary>
        [DispId(28)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public virtual bool CtlVisible
        {
            get
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CtlVisible", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Maps to the control's own Visible property, which is separate from the Windows
                // Forms Visible of this host.
                return ocx.Visible;
            }
            set
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CtlVisible", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Visible = value;
            }
        }

        /// <summary>
        /// No Browsable attribute is set here, so unlike CtlVisible this member can appear in the
        /// property grid. Hidden serialization still keeps it out of generated form code.
        /// </summary>
        [DispId(29)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual short CtlCursor
        {
            get
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CtlCursor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The cursor is the control's short value, passed through unchanged and not
                // converted to a Windows Forms Cursor.
                return ocx.Cursor;
            }
            set
            {
                if (ocx == null)
                {
                    throw new AxHost.InvalidActiveXStateException("CtlCursor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.Cursor = value;
            }
        }
        /// <summary>
        /// The connection is made on ocx, so it depends on AttachInterfaces having already set that
        /// field.
        /// </summary>
        protected override void CreateSink()
        {
            // Any failure while connecting the sink is swallowed, so the control still loads but
            // raises none of its events.
            try {
                // The multicaster is created before the cookie. If the cookie constructor fails,
                // this field is still set, but the object is never connected and receives no
                // calls.
                eventMulticaster = new AxTellTailXEventMulticaster(this);
                // The cookie connects the multicaster to the control's ITellTailXEvents connection
                // point; without it no COM event reaches the managed events declared below.
                cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(TellTailXControl1.ITellTailXEvents));
            }
            catch (Exception) {
            }
        }
        /// <summary>
        /// Undoes CreateSink by disconnecting the cookie, so the control stops calling the
        /// multicaster and no further events are raised on this host.
        /// </summary>
        protected override void DetachSink()
        {
            try {
                // If CreateSink failed, cookie is still null; the resulting exception is swallowed
                // by the catch below.
                cookie.Disconnect();
            }
            catch (Exception) {
            }
        }
        /// <summary>
        /// GetOcx returns the underlying COM object, and the cast asks it for the ITellTailX
        /// interface that all forwarding members in this class use.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try {
                // A failed cast or GetOcx call is swallowed and leaves ocx null, so later property
                // or method calls throw InvalidActiveXStateException instead of failing here.
                ocx = (TellTailXControl1.ITellTailX) GetOcx();
            }
            catch (Exception) {
            }
        }
        /// <summary>
        /// These events carry no data; each is raised with a fresh, empty EventArgs, and only
        /// through the Raise methods below that the multicaster calls.
        /// </summary>
        public event EventHandler OnSecondaryInstance;
        public event EventHandler OnMapFileFailure;
        public event EventHandler OnMutexFailure;
        public event EventHandler OnWriteUserString;
        public event EventHandler OnReadUserString;
        /// <summary>
        /// Called from the multicaster; does nothing when no handler is attached.
        /// </summary>
        internal void RaiseOnOnSecondaryInstance(object sender, EventArgs e)
        {
            if (OnSecondaryInstance != null) OnSecondaryInstance(sender, e);
        }
        /// <summary>
        /// Same shape as the method above: it raises OnMapFileFailure only when a handler is
        /// attached, passing sender and e through unchanged.
        /// </summary>
        internal void RaiseOnOnMapFileFailure(object sender, EventArgs e)
        {
            if (OnMapFileFailure != null) OnMapFileFailure(sender, e);
        }
        internal void RaiseOnOnMutexFailure(object sender, EventArgs e)
        {
            if (OnMutexFailure != null) OnMutexFailure(sender, e);
        }
        internal void RaiseOnOnWriteUserString(object sender, EventArgs e)
        {
            if (OnWriteUserString != null) OnWriteUserString(sender, e);
        }
        internal void RaiseOnOnReadUserString(object sender, EventArgs e)
        {
            if (OnReadUserString != null) OnReadUserString(sender, e);
        }
        /// <summary>
        /// Through an AxTellTailX reference, this method hides the inherited Control.Paint event.
        /// It invokes the COM control's Paint method and raises no Windows Forms event.
        /// </summary>
        public virtual void Paint()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Paint", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.Paint();
        }
        /// <summary>
        /// The bool comes back from the control unchanged; the wrapper adds no interpretation of
        /// true or false.
        /// </summary>
        public virtual bool Execute()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Execute", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.Execute();
        }
        public virtual uint GetErrorCode()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetErrorCode", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The value comes from the control as an unsigned code and is returned unchanged.
            return ocx.GetErrorCode();
        }
        /// <summary>
        /// Passes through the control's answer unchanged; nothing about instance state is tracked
        /// in this wrapper.
        /// </summary>
        public virtual bool InMainInstance()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("InMainInstance", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.InMainInstance();
        }
        public virtual bool CopyData()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("CopyData", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.CopyData();
        }
        /// <summary>
        /// This and the getters that follow return the control's strings as they are, with no
        /// trimming or null substitution in the wrapper.
        /// </summary>
        public virtual string GetCommandTail()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetCommandTail", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetCommandTail();
        }
        public virtual string GetWorkingDir()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetWorkingDir", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetWorkingDir();
        }
        public virtual string GetSecondaryExe()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetSecondaryExe", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetSecondaryExe();
        }
        public virtual string GetUserString()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("GetUserString", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.GetUserString();
        }
        /// <summary>
        /// newString is forwarded unchanged. This method is its own interface member, separate from
        /// the UserString property setter, so each call reaches a different dispatch member of the
        /// control.
        /// </summary>
        public virtual void SetUserString(string newString)
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("SetUserString", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.SetUserString(newString);
        }
        public virtual void Reset()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("Reset", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.Reset();
        }
        /// <summary>
        /// The int returned here and the bool results of the right-to-left queries below come from
        /// the COM control, not from the host's RightToLeft property.
        /// </summary>
        public virtual int DrawTextBiDiModeFlagsReadingOnly()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("DrawTextBiDiModeFlagsReadingOnly", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.DrawTextBiDiModeFlagsReadingOnly();
        }
        /// <summary>
        /// Takes no arguments and returns nothing, so a failure inside the control surfaces only as
        /// an exception from the COM call.
        /// </summary>
        public virtual void InitiateAction()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("InitiateAction", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            ocx.InitiateAction();
        }
        public virtual bool IsRightToLeft()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("IsRightToLeft", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.IsRightToLeft();
        }
        public virtual bool UseRightToLeftReading()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("UseRightToLeftReading", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.UseRightToLeftReading();
        }
        public virtual bool UseRightToLeftScrollBar()
        {
            if (ocx == null)
            {
                throw new AxHost.InvalidActiveXStateException("UseRightToLeftScrollBar", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return ocx.UseRightToLeftScrollBar();
        }
    }

    /// <summary>
    /// Receives the COM event callbacks and raises them on the parent; ClassInterface None exposes
    /// only the ITellTailXEvents methods to COM.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxTellTailXEventMulticaster : TellTailXControl1.ITellTailXEvents
    {
        /// <summary>
        /// Set once in the constructor; the multicaster keeps a reference to its host for as long
        /// as it lives.
        /// </summary>
        AxTellTailX parent;
        /// <summary>
        /// The parent must be non-null, because each callback dereferences it without a check.
        /// </summary>
        public AxTellTailXEventMulticaster(AxTellTailX parent)
        {
            this.parent = parent;
        }
        public virtual void OnSecondaryInstance()
        {
            // The sender is always the host control, not the multicaster, so handlers can cast
            // sender to AxTellTailX.
            parent.RaiseOnOnSecondaryInstance(parent, new EventArgs());
        }
        /// <summary>
        /// Each remaining callback follows the same pattern: one COM event maps to one Raise method
        /// on the parent, with the parent as sender.
        /// </summary>
        public virtual void OnMapFileFailure()
        {
            parent.RaiseOnOnMapFileFailure(parent, new EventArgs());
        }
        public virtual void OnMutexFailure()
        {
            parent.RaiseOnOnMutexFailure(parent, new EventArgs());
        }
        public virtual void OnWriteUserString()
        {
            parent.RaiseOnOnWriteUserString(parent, new EventArgs());
        }
        public virtual void OnReadUserString()
        {
            // Its name and empty signature match the ITellTailXEvents member, which lets this
            // public method implement that interface member implicitly.
            parent.RaiseOnOnReadUserString(parent, new EventArgs());
        }
    }
}
