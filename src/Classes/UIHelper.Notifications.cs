/*
 * The part of UIHelper that shows a tray balloon notification when the EnableNotifyBalloons
 * setting allows it. Each call creates its own NotifyIcon with the executable's icon and shows the
 * balloon for timeoutInterval milliseconds. It disposes that icon once the balloon closes or is
 * clicked, so tray icons do not pile up.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Controls;
using System.Windows.Forms;
using DupInOut.Data.Settings;
using DupInOut.UI;
using Settings = DupInOut.Data.Settings;

namespace DupInOut.Classes
{
    public partial class UIHelper
    {
        public void ShowBalloonNotification(string title, string body, ToolTipIcon innerTooltipIcon = ToolTipIcon.Info, int timeoutInterval = 30000)
        {
            if (!Settings.Settings.Default.EnableNotifyBalloons) { return; }

            NotifyIcon notifyIcon = new NotifyIcon
            {
                Visible = true,
                BalloonTipTitle = title,
                BalloonTipText = body,
                BalloonTipIcon = innerTooltipIcon,
                Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath)
            };

            notifyIcon.ShowBalloonTip(timeoutInterval);

            // Hides and disposes the icon that raised the event; a click on the balloon raises
            // only BalloonTipClicked, so both events do it.
            EventHandler disposeIcon = (sender, e) =>
            {
                NotifyIcon closedIcon = (NotifyIcon)sender;
                closedIcon.Visible = false;
                closedIcon.Dispose();
            };
            notifyIcon.BalloonTipClosed += disposeIcon;
            notifyIcon.BalloonTipClicked += disposeIcon;
        }
    }
}
