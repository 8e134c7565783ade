// CostRecord is the name the checks and views of this program give the budget row ZaoJia_GC_Zhys
// (the item tree of a unit project: sections, bill items, rate lines).
global using CostRecord = BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_GC_Zhys;

// The helpers of the shared common part (DirHelper, DBHelper, RWIniHelper, SaveOpenManager,
// RegEditHelper...), which this program's files use beside BeldeDor.Win.ZaoJiaDb.Common.Helpers.
global using BeldeDor.WPF.ZaoJia.Common.Helpers;
// The WinForms common's helpers (EntityHelper, XmlHelper, FileAssociation, MessageUtil).
global using BeldeDor.Win.ZaoJia.Common.Helpers;

// ClsQiTa and ReleaseMem stand in both commons; this program's are BeldeDor.Win.ZaoJiaDb.Common's.
global using ClsQiTa = BeldeDor.Win.ZaoJiaDb.Common.ClsQiTa;
global using ReleaseMem = BeldeDor.Win.ZaoJiaDb.Common.ReleaseMem;
// The program's files mean the file system's FileInfo; the models' FileInfo (a project file's
// header) is reached through XmProject_Data.m_fileinfo.
global using FileInfo = System.IO.FileInfo;
