/*
 * Shows a transfer to a set of scales as rows in a list view and lets the user stop it. AddScale
 * adds one row per scale and command. ScalePrepare, ScaleProgress, ScaleTransferComplete and
 * ScaleTransferError find rows by the device ID in column 7 and the command ID in column 8, then
 * rewrite the count and status cells. Each public method checks InvokeRequired and, when called
 * from another thread, re-enters itself on the UI thread through Invoke with a matching private
 * delegate. TransferComplete closes the form, and the two buttons raise StopTransfer or
 * StopScaleTransfer for the owner to handle. Exceptions in every method are caught and dropped.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using GarsaVik.Resource;
using MTStdDataExchange.Entity;

namespace GarsaVik
{
    internal partial class FrmProgress : Form
    {
        /// <summary>
        /// Builds the controls from the designer code; rows are only added later through AddScale.
        /// </summary>
        public FrmProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Appends one checked row with nine cells: scale ID, IP address and port joined by a
        /// colon, command text, control value, success and failure counts both starting at "0", the
        /// prepare-data status text, device ID and command ID. The update methods rely on this
        /// column order, above all device ID at index 7 and command ID at index 8.
        /// </summary>
        public void AddScale(MTStdScaleInfo scaleInfo,MTStdCommand command)
        {
            try
            {
                if (lvProgress.InvokeRequired)
                {
                    OnListInvoke callback = new OnListInvoke(AddScale);
                    // Invoke runs the same method on the thread that owns the form and waits for
                    // it to finish, so the list view is only changed on that thread.
                    this.Invoke(callback, scaleInfo, command);
                }
                else
                {
                    string[] lvdata = new string[9];
                    lvdata[0] = scaleInfo.ScaleID.ToString();
                    lvdata[1] = scaleInfo.NetworkIPAddress + ":" + scaleInfo.NetworkPort;
                    lvdata[2] = command.CommandText;
                    lvdata[3] = command.Control.ToString();
                    lvdata[4] = "0";
                    lvdata[5] = "0";
                    lvdata[6] = Resource.Resource.PrepareData;
                    lvdata[7] = scaleInfo.DeviceID;
                    lvdata[8] = command.CommandID;
                    ListViewItem lv = new ListViewItem(lvdata);
                    lv.Checked = true;
                    lvProgress.Items.Add(lv);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Resets the status cell of matching rows to the prepare-data text; as in the other update
        /// methods, a command of "ALL" matches every row of the device.
        /// </summary>
        public void ScalePrepare(string deviceID,string command)
        {
            try
            {
                if (lvProgress.InvokeRequired)
                {
                    OnScalePrepareInvoke callback = new OnScalePrepareInvoke(ScalePrepare);
                    this.Invoke(callback, deviceID, command);
                }
                else
                {
                    foreach (ListViewItem item in lvProgress.Items)
                    {
                        if (item.SubItems[7].Text == deviceID)
                        {
                            if (item.SubItems[8].Text == command || command == "ALL")
                            {
                                item.SubItems[6].Text = Resource.Resource.PrepareData;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the success and failure counts and a percentage of records handled into every
        /// matching row.
        /// </summary>
        public void ScaleProgress(string deviceID,string command, int total, int successed, int failed)
        {
            try
            {
                if (lvProgress.InvokeRequired)
                {
                    OnScaleProgressInvoke callback = new OnScaleProgressInvoke(ScaleProgress);
                    this.Invoke(callback, deviceID,command, total, successed, failed);
                }
                else
                {
                    foreach (ListViewItem item in lvProgress.Items)
                    {
                        if (item.SubItems[7].Text == deviceID)
                        {
                            if (item.SubItems[8].Text == command || command == "ALL")
                            {
                                item.SubItems[4].Text = successed.ToString();
                                item.SubItems[5].Text = failed.ToString();
                                double percent = 0;
                                if (total != 0)
                                {
                                    // Both successes and failures count as done, so total 200,
                                    // successed 45, failed 5 gives 50 / 200 * 100 = 25, shown as
                                    // "25%". The "00" format rounds to a whole number with at
                                    // least two digits, so 4.6 shows "05%". A total of 0 leaves
                                    // percent at 0 and shows "00%".
                                    percent = (Convert.ToDouble(successed + failed)) / (Convert.ToDouble(total)) * 100;
                                }
                                item.SubItems[6].Text = percent.ToString("00") + "%";
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the final counts and replaces the percentage with the completed text.
        /// </summary>
        public void ScaleTransferComplete(string deviceID,string command, int total, int successed, int failed)
        {
            try
            {
                if (lvProgress.InvokeRequired)
                {
                    OnScaleTransferCompleteInvoke callback = new OnScaleTransferCompleteInvoke(ScaleTransferComplete);
                    this.Invoke(callback,deviceID,command,total,successed,failed);
                }
                else
                {
                    foreach (ListViewItem item in lvProgress.Items)
                    {
                        if (item.SubItems[7].Text == deviceID)
                        {
                            if (item.SubItems[8].Text == command || command == "ALL")
                            {
                                item.SubItems[4].Text = successed.ToString();
                                item.SubItems[5].Text = failed.ToString();
                                item.SubItems[6].Text = Resource.Resource.CompleteTransfer;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The status text is looked up by the enum member's name in the resource table, so the
        /// message shown for a code comes from the resource entry named after that member.
        /// </summary>
        public void ScaleTransferError(string deviceID,string command, ErrorCodeEnum errorcode)
        {
            try
            {
                if (lvProgress.InvokeRequired)
                {
                    OnScaleTransferErrorInvoke callback = new OnScaleTransferErrorInvoke(ScaleTransferError);
                    this.Invoke(callback,deviceID,command,errorcode);
                }
                else
                {
                    foreach (ListViewItem item in lvProgress.Items)
                    {
                        if (item.SubItems[7].Text == deviceID)
                        {
                            if (item.SubItems[8].Text == command || command == "ALL")
                            {
                                item.SubItems[6].Text = Resource.Resource.ResourceManager.GetString(errorcode.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Closes the form on the UI thread once the whole transfer has ended; unlike the close
        /// button, it raises no StopTransfer.
        /// </summary>
        public void TransferComplete()
        {
            try
            {
                if (lvProgress.InvokeRequired)
                {
                    OnTransferCompleteInvoke callback = new OnTransferCompleteInvoke(TransferComplete);
                    this.Invoke(callback);
                }
                else
                {
                    this.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// StopTransfer is raised before closing so the owner can halt the transfer as the form
        /// goes away.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            try
            {
                if (StopTransfer != null) StopTransfer();
                this.Close();
            }
            catch (Exception)
            {
            }
        }

        private void FrmProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// Raises StopScaleTransfer once for each selected row. A scale ID cell that is not a
        /// number makes Convert throw, and the catch then ends the loop for the remaining rows.
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem item in lvProgress.SelectedItems)
                {
                    // The scale ID column is passed as scaleID; the handler compares it with
                    // each worker's ScaleID.
                    if (StopScaleTransfer != null) StopScaleTransfer(Convert.ToInt32(item.SubItems[0].Text));
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Raised by the close button; handlers get no arguments.
        /// </summary>
        public event OnStopTransfer StopTransfer;
        /// <summary>
        /// Raised by the stop button once per selected row, with that row's scale ID.
        /// </summary>
        public event OnStopScaleTransfer StopScaleTransfer;

        public delegate void OnStopTransfer();
        public delegate void OnStopScaleTransfer(int scaleID);
        /// <summary>
        /// The private delegates mirror the signatures of the public update methods so each method
        /// can hand itself to Invoke.
        /// </summary>
        private delegate void OnListInvoke(MTStdScaleInfo scaleInfo, MTStdCommand command);

        private delegate void OnScaleProgressInvoke(string deviceID,string command, int total,int successed,int failed);
        private delegate void OnScaleTransferCompleteInvoke(string deviceID,string command, int total, int successed, int failed);
        private delegate void OnScaleTransferErrorInvoke(string deviceID, string command, ErrorCodeEnum errorcode);
        private delegate void OnScalePrepareInvoke(string deviceID,string command);
        private delegate void OnTransferCompleteInvoke();

    }
}
