#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.UndoRedos
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.UndoRedos
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.UndoRedos
#else
namespace BeldeDor.WPF.ZaoJia.Models.UndoRedos
#endif
{
    /// <summary>
    /// 操作类型
    /// </summary>
    public enum Operate
    {
        /// <summary>
        /// Del is -1, so default(Operate) is Add.
        /// </summary>
        Del = -1,
        Add = 0,
        Change = 1,
        ChangeAll = 2,
        Move = 3,
        // The names the callers use besides: the same value where the meaning is the same, else a value of its own.
        Delete = 4,
        Insert = 5,
        Edit = 6,
        Update = 7,
        AddData = 8,
        AddRow = 9,
        AddZhData = 10,
        Add_Insert = 11,
        Changed = 12,
        Con = 13,
        DM = 14,
        DataChange = 15,
        DelLinkBreak = 16,
        DeleteRow = 17,
        EditData = 18,
        EditRow = 19,
        HuanHang = 20,
        InsertJss = 21,
        InsertLine = 22,
        Insert_pb = 23,
        MC = 24,
        ModifyCell = 25,
        ModifyZhData = 26,
        New = 27,
        None = 28,
        OP_DELETE = 29,
        OperateChange = 30,
        Qingdan_Sum = 31,
        Remove = 32,
        Replace = 33,
        SETBC = 34,
        StartChange = 35,
        UpdateProperty = 36,
        Update_Data = 37,
        ValueChaneg = 38,
        ValueChaneg_CodenoOrName = 39,
        Zhys_ShanChuJss = 40,
        Zhys_XinZengJss = 41,
        unDel = 42,
        value = 43,
        修改属性 = 44,
        add = Add,
        ADD = Add,
        Aad = Add,
        新增 = Add,
        del = Del,
        Modify = Change,
        modify = Change,
        MODIFY = Change,
        修改 = Change,
        move = Move,
        子目上下移动 = Move,
        DELETE = Delete,
        delete = Delete,
        Delet = Delete,
        删除 = Delete,
        INSERT = Insert,
        insert = Insert,
        插入 = Insert,
        EDIT = Edit,
        edit = Edit,
        EDITED = Edit,
        UPDATE = Update,
        update = Update,
        更新 = Update,
    }
}
