/*
 * Static helpers for NX add-in commands. They switch the session's display and work parts, write
 * to the listing window and the system log, and run the electrode checking builder. They also
 * build folder paths from the work part's file or from the add-in's base directory, creating
 * folders when missing, and filter names with regular expressions. A small WinForms picker shows
 * the configured shortcut folders. The nested progress class keeps body and face counters in
 * static properties that callers fill in and then format into the NX status bar.
 */
using MtDialog;
using MtEntity.Config;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Tooling;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Button = System.Windows.Forms.Button;
using Label = System.Windows.Forms.Label;
using Point = NXOpen.Point;
using TextBox = System.Windows.Forms.TextBox;

namespace MtNxHelper.Utils;

public static class PubTools
{
    /// <summary>
    /// Creates a checking builder from the work part's tooling manager, registers one workpiece and
    /// one electrode component, switches on the check options and commits. The builder is destroyed
    /// right after Commit, and the committed object is not returned to the caller.
    /// </summary>
    public static void ElectrodeChecking(Component Workpiece, Component Electrode)
    {
        var session = Session.GetSession();
        var workpart = session.Parts.Work;
        var NewElectrodeProduct = session.Parts.Display;
        //检查电极
        var eleChecking = workpart.ToolingManager.ElectrodeDesign.CreateCheckingBuilder();

        eleChecking.WorkpieceNameFilter = "*";//工件过滤
        eleChecking.ElectrodeNameFilter = "*";//电极过滤
        var check1 = eleChecking.Workpiece.Add(Workpiece);//添加工件
        var check2 = eleChecking.Electrode.Add(Electrode);//添加电极
        eleChecking.SameParent = true;//必须选择. 如果所选部件在同一部件中, 则启用对这些活动电极的识别
        eleChecking.MapFaceColor = true;//映射面的颜色
        eleChecking.InterSolid = true;//与电极干涉
        eleChecking.TouchArea = true;//接触区域
        eleChecking.TouchArea = true;//接触区域
        eleChecking.SaveResultsInPart = true;//在部件中的当前组件中创建对象


        var nXObject1 = eleChecking.Commit();//点击"确定"
        eleChecking.Destroy();
    }
    /// <summary>
    /// Shows an information box and returns false when no work part is open, so a command can stop
    /// after one check. OpenPartPath uses it before building a path from the work part.
    /// </summary>
    public static bool CheckWorkPrtExist()
    {
        if (NXOpen.Session.GetSession().Parts.Work == null)
        {
            UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information,
                ToolsRes.Please_open_a_file);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Null or empty text is dropped instead of writing a blank line. Any other text is forwarded
    /// as a one-element array.
    /// </summary>
    public static void ShowListingWindow(string msg)
    {
        if (string.IsNullOrEmpty(msg)) return;
        ShowListingWindow([msg]);
    }

    /// <summary>
    /// Opens the listing window before writing and puts each array element on its own line. A null
    /// or empty array returns before the window is touched.
    /// </summary>
    public static void ShowListingWindow(string[] msg)
    {
        if (msg == null || msg.Length == 0) return;
        var session = Session.GetSession();
        ListingWindow lw = session.ListingWindow;
        lw.Open();
        foreach (var item in msg)
            lw.WriteLine(item);
    }

    /// <summary>
    /// Prefixes the message with a row of marker characters and ends it with a newline, so these
    /// entries stand out in the NX system log.
    /// </summary>
    public static void WriteNXLog(string msg)
    {
        var ufSession = UFSession.GetUFSession();
        ufSession.UF.PrintSyslog("■■■■■■■■■■ " + msg + "\n", false);
    }


    /// <summary>
    /// Stretches the whole source image into a new bitmap of exactly width by height, without
    /// keeping the aspect ratio. For example, 200x100 drawn into 50x50 shrinks horizontally by 4
    /// and vertically by 2. The Graphics object is disposed by the using block; the returned bitmap
    /// belongs to the caller.
    /// </summary>
    public static System.Drawing.Bitmap ResizeImage(System.Drawing.Image image, int width, int height)
    {
        var bitmap = new System.Drawing.Bitmap(width, height);
        using (var drafting =
               System.Drawing.Graphics.FromImage(bitmap))
        {
            var destRect = new System.Drawing.Rectangle(0, 0, width, height);
            drafting.DrawImage(image, destRect, 0, 0, image.Width,
                image.Height, System.Drawing.GraphicsUnit.Pixel);
        }

        return bitmap;
    }

    /// <summary>
    /// Compiles the pattern on every call and replaces every match. For example, pattern "\s+" with
    /// input "a  b" and replacement "_" gives "a_b". An invalid pattern throws from the Regex
    /// constructor.
    /// </summary>
    public static string Replace(string pattern, string input, string replacement)
    {
        var regex = new Regex(pattern);

        return regex.Replace(input, replacement);
    }

    /// <summary>
    /// Sets the display part to workPart.
    /// </summary>
    public static bool SetDisPlay(Part workPart)
    {
        // Passes true for both flags of the three-argument overload.
        return SetDisPlay(workPart, true, true);
    }

    /// <summary>
    /// A null part returns false. SetDisplay runs only when the part is not already displayed, so a
    /// repeated call returns true without touching NX. The load status is disposed at once without
    /// being read. Any exception from NX is caught and reported as false.
    /// </summary>
    public static bool SetDisPlay(Part workPart, bool mainWorkPart, bool setEntirePart)
    {
        if (workPart == null) return false;

        try
        {
            var session = Session.GetSession();
            if (session.Parts.Display != workPart)
            {
                PartLoadStatus partLoadStatus1;
                session.Parts.SetDisplay(workPart, mainWorkPart, setEntirePart, out partLoadStatus1);

                partLoadStatus1.Dispose();
            }
        }
        catch (Exception)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Rejects null and any part whose OwningPart is null or throws when read. It then calls
    /// SetWork only if the part is not already the work part.
    /// </summary>
    public static bool SetWorkPart(Part Display)
    {
        if (Display == null) return false;
        try
        {
            if (Display.OwningPart == null) return false;
        }
        catch (Exception)
        {
            return false;
        }

        var session = Session.GetSession();
        if (session.Parts.Work != Display) session.Parts.SetWork(Display);


        return true;
    }

    /// <summary>
    /// True when "&lt;name&gt;.prt" exists in the work part's folder or when the session finds a
    /// part by that name. GetPart turns a failed lookup into null.
    /// </summary>
    public static bool CheckFileNameExist(string name)
    {
        var file = name + ".prt";
        var ofilepath = GetPartPath();
        if (File.Exists($@"{ofilepath}\{file}"))
            return true;
        if (GetPart(name) != null)
            return true;
        return false;
    }

    /// <summary>
    /// Exceptions from FindObject are caught, so a name that cannot be found yields null instead of
    /// an exception.
    /// </summary>
    public static Part GetPart(string PartName)
    {
        try
        {
            return Session.GetSession().Parts.FindObject(PartName) as Part;
        }
        catch (Exception)
        {
            // ignored
        }

        return null;
    }

    /// <summary>
    /// The folder is wrapped in quotes so Explorer receives a path containing spaces as one
    /// argument.
    /// </summary>
    public static void OpenPartPath()
    {
        if (CheckWorkPrtExist())
        {
            Process.Start("explorer.exe", $"\"{GetPartPath()}\"");
        }
    }

    /// <summary>
    /// Splits the FastPath setting on semicolons and commas, trims each entry, and builds a modal
    /// form. It holds one button per path, then Cancel, then a hint label. With 3 paths the form is
    /// (3+3)*40=240 high, the path buttons sit at y 10, 50 and 90, Cancel at 130, and the label at
    /// 130+35+10=175.
    /// </summary>
    public static void OpenCustomPath()
    {
        var paths = new List<string>();
        foreach (var item in ConfigData.Config.FastPath.Split(new[] { ";", "," },
                     StringSplitOptions.RemoveEmptyEntries).ToList())
        {
            paths.Add(item.Trim());
        }

        if (paths.Count > 0)
        {
            // wigth is the row pitch and heigth the button height, which leaves 5 pixels between
            // stacked buttons.
            var wigth = 40;
            var heigth = 35;
            var form = new Form();
            form.Size = new System.Drawing.Size(300, (paths.Count + 3) * wigth);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.ShowInTaskbar = false;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.Icon = MtDialog.Properties.Resources.lanrelor_orange;
            form.Text = ToolsRes.Please_choose_a_shortcut_path;
            for (int i = 0; i < paths.Count; i++)
            {
                var button2 = new Button();
                button2.Size = new System.Drawing.Size(240, heigth);
                button2.Location = new System.Drawing.Point(25, i * wigth + 10);
                button2.Text = paths[i];
                form.Controls.Add(button2);
                button2.Click += Button_Click;
                // The Tag links each button back to its form. The Cancel handler reads it to find
                // the form it closes.
                button2.Tag = form;
            }
            var button1 = new Button();
            button1.Size = new System.Drawing.Size(240, heigth);
            button1.Location = new System.Drawing.Point(25, paths.Count * wigth + 10);
            button1.Text = ToolsRes.Cancel;
            button1.Click += CancelButton_Click;
            button1.Tag = form;
            // Assigning CancelButton makes the Escape key trigger button1 as well.
            form.CancelButton = button1;
            form.Controls.Add(button1);

            var Label = new Label();
            Label.Text = ToolsRes.You_can_set_more_shortcut_paths;
            Label.AutoSize = true;
            // Positions the label 10 pixels below the bottom edge of the last added control. This
            // must run after button1 is added, since Cancel is the control measured.
            Label.Location = new System.Drawing.Point(25,
                form.Controls[form.Controls.Count - 1].Location.Y
                + form.Controls[form.Controls.Count - 1].Height + 10);
            form.Controls.Add(Label);
            form.ShowDialog();
        }
        else
        {
            UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning,
                ToolsRes.Shortcut_path_not_set);
        }
    }

    /// <summary>
    /// Relies on OpenCustomPath having stored the owning form in the button's Tag.
    /// </summary>
    private static void CancelButton_Click(object sender, EventArgs e)
    {
        var button1 = sender as Button;
        var form1 = button1.Tag as Form;
        form1.Close();
    }

    private static void Button_Click(object sender, EventArgs e)
    {
        var button1 = sender as Button;
        // The button text is the path itself and is opened in Explorer. The form stays open after
        // the click.
        Process.Start("explorer.exe", $"\"{button1.Text}\"");
    }

    public static string GetPartPath()
    {
        return GetPartPath(string.Empty);
    }

    public static string GetPartPath(string SubFolder)
    {
        return GetPartPath(SubFolder, string.Empty);
    }

    /// <summary>
    /// Returns an empty string when no work part is open, instead of passing null to the overload
    /// that reads FullPath.
    /// </summary>
    public static string GetPartPath(string SubFolder1, string SubFolder2)
    {
        var Part = Session.GetSession().Parts.Work;
        if (Part == null)
            return "";
        return GetPartPath(Part, SubFolder1, SubFolder2);
    }

    /// <summary>
    /// Starts from the folder of the part file and appends each non-empty subfolder in order. For
    /// example, D:\jobs\a.prt with "ele" and "out" gives D:\jobs\ele\out. The folder is created if
    /// missing; if checking or creating throws, the part's own folder is returned instead.
    /// </summary>
    public static string GetPartPath(Part workpart, string SubFolder1, string SubFolder2)
    {
        var fileInfo1 = new FileInfo(workpart.FullPath);

        var parentPath = fileInfo1.DirectoryName;

        if (!string.IsNullOrEmpty(SubFolder1))
            parentPath = Path.Combine(parentPath, SubFolder1);
        if (!string.IsNullOrEmpty(SubFolder2))
            parentPath = Path.Combine(parentPath, SubFolder2);
        try
        {
            if (!Directory.Exists(parentPath))
                Directory.CreateDirectory(parentPath);
        }
        catch (Exception)
        {
            parentPath = fileInfo1.DirectoryName;
        }

        return parentPath;
    }

    /// <summary>
    /// 根据参考路径转换输出目录
    /// </summary>
    /// <param name="referenceFile"></param>
    /// <param name="itesm"></param>
    /// <returns></returns>
    public static string GetFileFullNameByReferenceFile(string referenceFile, params string[] itesm)
    {
        var fileInfo = new FileInfo(referenceFile);
        var joinPaths = new List<string>();
        var otherPath = ConfigData.Config.ElectrodeExportOtherPath;
        if (!string.IsNullOrEmpty(otherPath) && Directory.Exists(otherPath))
        {
            joinPaths.Add(otherPath);
            if (!ConfigData.Config.CreateElectrodeSubfolders)
            {
                joinPaths.Add(fileInfo.Name.Replace(fileInfo.Extension, ""));
            }
        }
        else
        {
            joinPaths.Add(fileInfo.DirectoryName);
        }

        joinPaths.AddRange(itesm);
        var fileFilePath = Path.Combine(joinPaths.ToArray());
        return fileFilePath;
    }

    /// <summary>
    /// 检查输入的fun编码特殊字符
    /// </summary>
    /// <param name="nid"></param>
    /// <returns></returns>
    public static bool InspectID(string nid)
    {
        foreach (var item in nid.ToArray())
        {
            if (!Regex.IsMatch(item.ToString(), @"[A-Z]|[a-z]|\d|\(|\)|-|_|\."))
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning,
                    string.Format(ToolsRes.Numbers_are_not_allowed_to_contain_the_character_please_rename, item));
                return false;
            }
        }

        return true;
    }

    public static string GetApplicationPath()
    {
        return GetApplicationPath(string.Empty);
    }

    /// <summary>
    /// 获取程序存储路径
    /// </summary>
    /// <returns></returns>
    public static string GetApplicationPath(string path)
    {
        try
        {
            var diInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var pathapplication = $@"{diInfo.Parent.FullName}\application\";

            if (!string.IsNullOrEmpty(path))
            {
                pathapplication = Path.Combine(pathapplication, path);
            }

            if (!Directory.Exists(pathapplication))
            {
                Directory.CreateDirectory(pathapplication);
            }

            return pathapplication;
        }
        catch (Exception ex)
        {
            UI.GetUI().NXMessageBox.Show("Get Application Path", NXMessageBox.DialogType.Error, ex.Message);
            return string.Empty;
        }
    }

    /// <summary>
    /// 上级目录
    /// </summary>
    /// <returns></returns>
    public static string GetBaseParentPath()
    {
        var diInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        return diInfo.Parent.FullName;
    }

    /// <summary>
    /// 获取文件模板存放路径
    /// </summary>
    /// <param name="TemplatePath"></param>
    /// <returns></returns>
    public static string GetFileTemplatePath(string TemplatePath)
    {
        //去掉第一个 \
        if (TemplatePath.StartsWith("\\"))
            TemplatePath = TemplatePath.Substring(1);
        // Checked before combining, so an absolute path or one that exists relative to the current
        // directory is returned as-is. The leading backslash is removed first because Path.Combine
        // would treat it as rooted and drop the base. The combined path is returned whether or not
        // that file exists.
        if (File.Exists(TemplatePath))
            return TemplatePath;
        var path1 = Path.Combine(GetBaseParentPath(), TemplatePath);
        if (File.Exists(path1))
            return path1;
        return path1;
    }

    /// <summary>
    /// 车间编码引用集
    /// </summary>
    public static void ReferenceAddObject(Part CurPart, List<NXObject> Objects, List<NXObject> Reobjs, string RefName)
    {
        if (Objects == null )
            Objects = new List<NXObject>();
        if (Reobjs == null)
            Reobjs = new List<NXObject>();
        var rs = CurPart.GetAllReferenceSets();
        foreach (var item in rs)
        {
            if (item.Name == RefName)
            {
                //从Ref中移除掉，然后再加，防止重复错误。
                item.RemoveObjectsFromReferenceSet(Reobjs.ToArray());
                item.AddObjectsToReferenceSet(Objects.ToArray());
                break;
            }
        }
    }

    /// <summary>
    /// 从正则表达式中获取命名
    /// </summary>
    /// <param name="inputName"></param>
    /// <param name="regex"></param>
    /// <returns></returns>
    public static string GetRegexByPro(string inputName, string regex)
    {
        try
        {
            if (string.IsNullOrEmpty(regex)) return inputName;
            var myreReplace = new Regex(regex);
            MatchCollection matches = myreReplace.Matches(inputName);
            if (!myreReplace.IsMatch(inputName))
            {
                return inputName;
            }

            foreach (Match match in matches)
            {
                var resultName = match.Result("${pro}");
                return resultName;
            }

            return inputName;
        }
        catch (Exception)
        {
            return inputName;
        }
    }

    /// <summary>
    /// Same fallbacks as GetRegexByPro, but returns the whole text of the first match. For example,
    /// "\d+" on "A12-3" gives "12".
    /// </summary>
    public static string GetRegexByValue(string inputName, string regex)
    {
        try
        {
            if (string.IsNullOrEmpty(regex)) return inputName;
            var myreReplace = new Regex(regex);
            MatchCollection matches = myreReplace.Matches(inputName);
            if (!myreReplace.IsMatch(inputName))
            {
                return inputName;
            }

            foreach (Match match in matches)
            {
                var resultValue = match.Value;
                return resultValue;
            }

            return inputName;
        }
        catch (Exception)
        {
            return inputName;
        }
    }

    /// <summary>
    /// Moves the WCS of the display part, not the work part, to the origin, with the orientation
    /// from CalcTools.GetAbsMatrix.
    /// </summary>
    public static void SetAbsoluteCoordinate()
    {
        var matrix3X3 = CalcTools.GetAbsMatrix();
        Session.GetSession().Parts.Display.WCS.SetOriginAndMatrix(new Point3d(0, 0, 0),
            matrix3X3);
    }

    /// <summary>
    /// GetApplicationPath creates the application folder if needed, but the config file itself is
    /// not checked.
    /// </summary>
    public static string GetJtConfigFile()
    {
        return Path.Combine(GetApplicationPath(), "tessUG.config");
    }

    /// <summary>
    /// The STEP, CATIA and DWG settings paths are all relative .def paths under GetNxMainPath.
    /// </summary>
    public static string GetStepSettingsFilePath()
    {
        return Path.Combine(GetNxMainPath(), "step214ug\\ugstep214.def");
    }

    public static string GetCatiaSettingsFilePath()
    {
        return Path.Combine(GetNxMainPath(), "catiav5\\catiav5.def");
    }

    public static string GetDwgSettingsFilePath()
    {
        return Path.Combine(GetNxMainPath(), "dxfdwg\\dxfdwg.def");
    }

    /// <summary>
    /// 获取NX  主程序目录
    /// </summary>
    /// <returns></returns>
    public static string GetNxMainPath()
    {
        var diInfo = new DirectoryInfo(System.Windows.Forms.Application.StartupPath);
        var path = diInfo.Parent.FullName;
        var ufSession = UFSession.GetUFSession();
        ufSession.UF.GetRelease(out var dispVersion);
        switch (dispVersion)
        {
            case "NX V12.0":
                path = diInfo.Parent.FullName;
                break;
        }

        return path;
    }

    /// <summary>
    ///     NX执行进度
    /// </summary>
    public static class MtUGProgress
    {
        /// <summary>
        /// 实体总数
        /// </summary>
        public static int AllBodyCount { get; set; }

        /// <summary>
        /// 当前实体所在位置
        /// </summary>
        public static int IndexBody { get; set; }

        /// <summary>
        /// 面数总数
        /// </summary>
        public static int AllFaceCount { get; set; }

        /// <summary>
        /// 当前面的所在位置
        /// </summary>
        public static int IndexFace { get; set; }

        public static string ProgressInfo { get; set; }

        /// <summary>
        ///     初始化进度条
        /// </summary>
        public static void InitProgress()
        {
            AllBodyCount = 0;
            IndexBody = 0;
            AllFaceCount = 0;
            IndexFace = 0;
        }

        /// <summary>
        ///     显示实体的总数和当前实体个数进度
        /// </summary>
        public static void ShowBodyProgress()
        {
            var theUfSession = UFSession.GetUFSession();
            // The cast to double before dividing avoids integer division, which would show 0 until
            // the last body. For example, 3 of 8 shows "[3/8] 37.50%". A total of zero gives NaN
            // or infinity rather than an exception.
            var pro = (double)IndexBody / AllBodyCount * 100;
            theUfSession.Ui.SetStatus($"{ProgressInfo}[{IndexBody}/{AllBodyCount}] {pro.ToString("n2")}%");
        }

        /// <summary>
        ///     显示实体的面总数和当前面数进度
        /// </summary>
        public static void ShowBodyFaceProgress()
        {
            var theUfSession = UFSession.GetUFSession();
            var pro = (double)IndexFace / AllFaceCount * 100;
            theUfSession.Ui.SetStatus($"{ProgressInfo}[{IndexFace}/{AllFaceCount}] {pro.ToString("n2")}%");
        }

        /// <summary>
        ///     显示实体和面全部进度
        /// </summary>
        public static void ShowAllProgress()
        {
            // The percentage follows bodies only. The face counters are appended as raw counts
            // without a percentage.
            var theUfSession = UFSession.GetUFSession();
            var pro = (double)IndexBody / AllBodyCount * 100;
            theUfSession.Ui.SetStatus(
                $"{ProgressInfo}[{IndexBody}/{AllBodyCount}] {pro.ToString("n2")}% [{IndexFace}/{AllFaceCount}]");
        }
    }
}
