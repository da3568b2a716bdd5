using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SDK;
using Secure_SD_Key;

namespace Reader
{
    /// <summary>
    /// Lists drives of one type, removable or fixed, into the caller's lists and into a combo box
    /// or a context menu. Controls are only touched through Invoke on the main form, so Excute can
    /// run on a worker thread.
    /// </summary>
    public class GeneralReaderDetectThread
    {
        private const UInt32 DRIVE_REMOVABLE = 2;
        private const UInt32 DRIVE_FIXED = 3;

        Form1 _MainForm;
        ContextMenuStrip _ContextMenuStrip;
        ComboBox _ComboBox;
        List<string> _EnumedDrives;
        List<DiskInfo> _DiskInfoList;
        UInt32 _DriveType;
        CancellationToken _TaskStop;

        /// <summary>
        /// The lists are kept by reference, so Excute fills the caller's own lists. Only one of the
        /// combo box or menu is set; the other stays null.
        /// </summary>
        public GeneralReaderDetectThread(Form1 form, ComboBox comboBox, ref List<string> EnumedDrives, ref List<DiskInfo> DriveInfos, UInt32 DriveType, CancellationToken TaskStop)
        {
            _MainForm = form;
            _ComboBox = comboBox;
            _EnumedDrives = EnumedDrives;
            _DiskInfoList = DriveInfos;
            _DriveType = DriveType;
            _TaskStop = TaskStop;
        }

        public GeneralReaderDetectThread(Form1 form, ContextMenuStrip contextMenuStrip, ref List<string> EnumedDrives, ref List<DiskInfo> DriveInfos, UInt32 DriveType, CancellationToken TaskStop)
        {
            _MainForm = form;
            _ContextMenuStrip = contextMenuStrip;
            _EnumedDrives = EnumedDrives;
            _DiskInfoList = DriveInfos;
            _DriveType = DriveType;
            _TaskStop = TaskStop;
        }

        public void Excute()
        {
            try
            {
                StringBuilder DriveName = new StringBuilder("A:");

                UInt32 DriveMask = WindowsAPI.GetLogicalDrives();

                // Only the lists are cleared; items already in the combo box or menu stay.
                _EnumedDrives.Clear();
                _DiskInfoList.Clear();

                int Count = 0;

                // Bit i of the mask is drive letter 'A' + i, so bit 4 is E:.
                for (int i = 0; i < 32; i++)
                {
                    if ((UInt32)(DriveMask & (1 << i)) > 1)
                    {
                        DriveName[0] = (Char)(Convert.ToByte('A') + i);
                        if ((WindowsAPI.GetDriveType(DriveName.ToString()) == DRIVE_REMOVABLE && _DriveType == DRIVE_REMOVABLE)
                            || WindowsAPI.GetDriveType(DriveName.ToString()) == DRIVE_FIXED && _DriveType == DRIVE_FIXED)
                        {
                            DiskInfo diskInfo = new DiskInfo(DriveName.ToString());
                            try
                            {
                                diskInfo.Get();

                                if (diskInfo.IsAvailable())
                                {
                                    // Count indexes the item just added only if the menu was empty
                                    // when Excute started. Invoke waits for the UI thread, so
                                    // Count is current for the next drive.
                                    _MainForm.Invoke(new MethodInvoker(delegate () {
                                        if (_ComboBox != null)
                                            _ComboBox.Items.Add(diskInfo.ToDriveCaption());
                                        if (_ContextMenuStrip != null)
                                        {
                                            _ContextMenuStrip.Items.Add(diskInfo.ToDriveCaption());
                                            _ContextMenuStrip.Items[Count].Name = Count.ToString();
                                            _ContextMenuStrip.Items[Count].AutoSize = false;
                                            // AutoSize is off so the fixed 233×30 size holds.
                                            _ContextMenuStrip.Items[Count].Size = new System.Drawing.Size(233, 30);
                                            Count++;
                                        }
                                    }));
                                    // Both lists grow together, so one index gives a drive's
                                    // letter and its DiskInfo.
                                    _EnumedDrives.Add(DriveName.ToString());
                                    _DiskInfoList.Add(diskInfo);
                                }
                            }
                            catch (Exception)
                            {
                                // A drive whose query throws is still listed, tagged "[Unknow
                                // Volume]", which keeps the lists and controls in step.
                                _MainForm.Invoke(new MethodInvoker(delegate () {
                                    if (_ComboBox != null)
                                        _ComboBox.Items.Add(DriveName.ToString() + " [Unknow Volume]");
                                    if (_ContextMenuStrip != null)
                                    {
                                        _ContextMenuStrip.Items.Add(DriveName.ToString() + " [Unknow Volume]");
                                        _ContextMenuStrip.Items[Count].Name = Count.ToString();
                                        Count++;
                                    }
                                }));
                                _EnumedDrives.Add(DriveName.ToString());
                                _DiskInfoList.Add(diskInfo);
                            }
                        }

                        // Cancellation is checked after each drive letter in the mask. The throw
                        // is caught below and ends the scan quietly, keeping what was added so
                        // far.
                        if (_TaskStop.IsCancellationRequested)
                        {
                            _TaskStop.ThrowIfCancellationRequested();
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
