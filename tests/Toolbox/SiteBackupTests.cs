using System;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using CyviZa.Toolbox;
using SolteVex.Tests.Ajax;
using Xunit;

namespace SolteVex.Tests.Toolbox
{
    /// <summary>
    /// The site editor's backup and restore (FileHelper, as the SiteBackup pages call it) on a site
    /// folder the test lays out. Backup numbers come from the cloud, which gives none here, so a
    /// backup and a restore are both refused and leave the site as it is.
    /// </summary>
    public class SiteBackupTests : IDisposable
    {
        private readonly string _Root;

        public SiteBackupTests()
        {
            FakeRequest.Create("Admin/StandardSite/SubPage/SiteBackup.aspx", "", null);
            _Root = Path.Combine(Path.GetTempPath(), "ToolboxSite" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(_Root, "news"));
            File.WriteAllText(Path.Combine(_Root, "index.aspx"), "new index");
            File.WriteAllText(Path.Combine(_Root, "news", "list.aspx"), "news list");
            SetSiteRoot(_Root + Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// AppConfig reads the request's site root when it is first touched, so it is touched only
        /// here, after the request exists (a method of its own, compiled when it is called).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetSiteRoot(string root)
        {
            CyviZa.Toolbox.AppConfig.SiteRoot = root;
        }

        public void Dispose()
        {
            Directory.Delete(_Root, true);
        }

        [Fact]
        public void BackupWithoutANumberFromTheCloudIsRefusedAndCopiesNothing()
        {
            Assert.False(FileHelper.BackupSiteFiles(10800, "默认"));

            Assert.False(Directory.Exists(Path.Combine(_Root, "Backup")));
            Assert.Equal("new index", File.ReadAllText(Path.Combine(_Root, "index.aspx")));
        }

        [Fact]
        public void RestoreTheCloudDoesNotConfirmLeavesTheSiteFiles()
        {
            string backup = Path.Combine(_Root, "Backup", "20261213101500_默认_7");
            Directory.CreateDirectory(backup);
            File.WriteAllText(Path.Combine(backup, "index.aspx"), "old index");

            Assert.False(FileHelper.ResetSiteBackByNumber(10800, 7));

            Assert.Equal("new index", File.ReadAllText(Path.Combine(_Root, "index.aspx")));
        }

        [Fact]
        public void BackupListReadsDateNameAndNumberFromTheFolderNames()
        {
            Directory.CreateDirectory(Path.Combine(_Root, "Backup", "20261213101500_默认_7"));
            Directory.CreateDirectory(Path.Combine(_Root, "Backup", "notes"));

            DataTable table = FileHelper.GetSitePageBackupDataTable();

            Assert.Single(table.Rows);
            Assert.Equal("2026-12-13 10:15:00", table.Rows[0]["date"]);
            Assert.Equal("默认", table.Rows[0]["name"]);
            Assert.Equal("7", table.Rows[0]["number"]);
        }

        [Fact]
        public void NoBackupFolderGivesNoList()
        {
            Assert.Null(FileHelper.GetSitePageBackupDataTable());
        }
    }
}
