using System;
using System.Runtime.InteropServices;
using RTDB.Data.Client.Delegate;
using RTDB.Data.Client.Struct;

namespace RTDB.Data.Client
{
    /// <summary>
    /// 基础数据操作功能函数，用于点信息的创建信息更新删除查询与对象模型的相关函数。
    /// </summary>
    /// <remarks>
    /// 函数返回失败时，调用GetErrMsg函数可以得到错误消息。
    /// </remarks>
    public class BaseFunctions
    {
        private const string API_DLL = "goldenapi.dll";
        /// <summary>
        /// No EntryPoint here is built from this prefix. Each one is a full literal such as
        /// gob_append_table, so changing this value renames nothing. Some literals spell prpperty,
        /// and they must keep exactly the export names the DLL defines, or the call fails with
        /// EntryPointNotFoundException.
        /// </summary>
        private const string com_header = "gob_";
        /// <summary>
        /// 创建一个表对象，表只是一个逻辑概念，不参与实际的存储。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="field">属性结构体。</param>
        /// <returns>true:成功，false:失败。</returns>
        [DllImport(API_DLL, EntryPoint = "gob_append_table")]
        public static extern uint AppendTable(int handle, ref Sellelio_Table field);

        /// <summary>
        /// 得到表对象的个数。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">返回时为表个数。</param>
        /// <returns>true:成功，false:失败。</returns>
        [DllImport(API_DLL, EntryPoint = "gob_tables_count")]
        public static extern uint GetTablesCount(int handle, ref int count);

        /// <summary>
        /// 得到表对象的标识。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="ids">返回时为表ID数据,调用函数之前应该为ids数组分配count*4个字节的内存空间。</param>
        /// <param name="count">返回表对象的个数.</param>
        /// <returns>true:成功，false:失败。</returns>
        [DllImport(API_DLL, EntryPoint = "gob_get_tables")]
        public static extern uint GetTables(int handle, int[] ids, ref int count);


        /// <summary>
        /// 由表ID取得该表的大小。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="id">表ID。</param>
        /// <param name="size">返回表大小。</param>
        /// <returns>true:成功，false:失败。</returns>
        [DllImport(API_DLL, EntryPoint = "gob_get_table_size_by_id")]
        public static extern uint GetTableSizeById(int handle, int id, ref int size);

        /// <summary>
        /// 由表名取得该表的大小。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="name">表名。</param>
        /// <param name="size">返回表大小。</param>
        /// <returns>true:成功，false:失败。</returns>
        [DllImport(API_DLL, EntryPoint = "gob_get_table_size_by_name")]
        public static extern uint GetTableSizeByName(int handle, string name, ref int size);

        /// <summary>
        /// 获取表的属性信息。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="field">属性结构体。</param>
        /// <returns>true:成功，false:失败。</returns>
        [DllImport(API_DLL, EntryPoint = "gob_get_table_property_by_id")]
        public static extern uint GetTablePropertyById(int handle, ref Sellelio_Table field);


        /// <summary>
        /// 获取表的属性信息。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄</param>
        /// <param name="field">属性结构体</param>
        /// <returns>true:成功，false:失败</returns>
        [DllImport(API_DLL, EntryPoint = "gob_get_table_property_by_name")]
        public static extern uint GetTablePropertyByName(int handle, ref Sellelio_Table field);

        /// <summary>
        /// 创建一个有特定数据类型的测点。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="gBase">指向点基本属性数据结构的指针。</param>
        /// <param name="gScan">指向点扫描属性数据结构的指针。</param>
        /// <param name="gCalc">指向点1类计算属性数据结构的指针。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_insert_point")]
        public static extern uint InsertPoint(int handle,
                                  ref Sellelio_Point gBase, ref Sellelio_ScanPoint gScan, ref Sellelio_CalcPoint gCalc);

        /// <summary>
        /// 创建一个只有基本属性的有特定数据类型的普通点。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="tag">测点名。</param>
        /// <param name="type">点类型。</param>
        /// <param name="table_id">点所属的表。</param>
        /// <param name="use_ms">是否使用us字段。1：使用 0：不使用。</param>
        /// <param name="point_id">返回时为新创建的点标识。</param>
        /// <returns>true:成功，false:失败。</returns>
        [DllImport(API_DLL, EntryPoint = "gob_insert_base_point")]
        public static extern uint InsertBasePoint(int handle,
                             string tag, int type, int table_id, short use_ms, ref int point_id);

        /// <summary>
        /// 创建一个连需属性的有命名类型的点。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="gBase">指向点基本属性数据结构的指针。</param>
        /// <param name="gScan">指向点扫描属性数据结构的指针。</param>
        /// <param name="name">有命名类型名。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_insert_named_type_point")]
        public static extern uint InsertNamedTypePoint(int handle,
                            ref Sellelio_Point gBase, ref Sellelio_ScanPoint gScan,
                            string name);


        /// <summary>
        /// 按ID删除点。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="id">点ID。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_remove_point_by_id")]
        public static extern uint RemovePointById(int handle, int id);

        /// <summary>
        /// 按名字删除点。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="table_dot_tag">表名.测点名。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_remove_point_by_name")]
        public static extern uint RemovePointByName(int handle, string table_dot_tag);

        /// <summary>
        /// 获取一组点的属性信息。
        /// </summary>
        /// <remarks>
        /// 特别指出:该函数仅供C/C++或VB用户使用，C#和VB.NET调用该函数会出现编译错误，
        /// 因为该函数按 C 的规则为指针分配内存空间，调用API前无法预先分配好的指针，
        /// C#或VB.NET用户应该使用函数gob_get_points_property0代替.
        /// 
        /// ME主机： windows平台存在缺陷，建议使用GetPointsProperty0。
        /// </remarks>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">IDs的个数。</param>
        /// <param name="gBase">基本属性。</param>
        /// <param name="gScan">扫描属性。</param>
        /// <param name="gCalc">1类计算属性。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_points_property")]
        public static extern uint GetPointsProperty(int handle, int count,
                    [In, Out]Sellelio_Point[] gBase, [In, Out]Sellelio_ScanPoint[] gScan,
                    [In, Out]Sellelio_CalcPoint[] gCalc, UInt32[]errors);


        /// <summary>
        /// 按条件搜索。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="tagmask">测点名搜索掩码。</param>
        /// <param name="tablemask">表名搜索掩码。</param>
        /// <param name="source">源搜索掩码。</param>
        /// <param name="unit">单位搜索掩码。</param>
        /// <param name="desc">描述搜索掩码。</param>
        /// <param name="instrument">测量仪器由表搜索掩码。</param>
        /// <param name="mode">匹配模式位掩码。0：不去掉空格，完全匹配；1：不去掉空格，不完全匹配；2：去掉空格，完全匹配；3：去掉空格，不完全匹配。                                                                    //NORMAL_SEARCH           0x0000                                                                  //FUZZY_SEARCH            0x0001                                                                  //IGNORESPACE_SEARCH      0x0002                                                                  //IGNORESPACEANDFUZZY_SEARCH      0x0003        /// </param>
        /// <param name="ids">存储搜索结果的内存的指针。通过gob_search_count返回的个数来分配内存空间。</param>
        /// <param name="count">输入时IDS的个数。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_search")]
        public static extern uint Search(int handle,
                    [MarshalAs(UnmanagedType.LPStr)]string tagmask, [MarshalAs(UnmanagedType.LPStr)]string tablemask,
                    [MarshalAs(UnmanagedType.LPStr)]string source, [MarshalAs(UnmanagedType.LPStr)]string unit,
                    [MarshalAs(UnmanagedType.LPStr)]string desc, [MarshalAs(UnmanagedType.LPStr)]string instrument, int mode, int[] ids, ref int count);



        /// <summary>
        /// 按条件搜索。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="tagmask">测点名搜索掩码</param>
        /// <param name="tablemask">表名搜索掩码。</param>
        /// <param name="source">源搜索掩码。</param>
        /// <param name="unit">单位搜索掩码。</param>
        /// <param name="desc">描述搜索掩码。</param>
        /// <param name="instrument">测量仪器由表搜索掩码。</param>
        /// <param name="typemask">4A,6L,3AC搜索掩码。</param>
        /// <param name="classofmask">测点类型搜索掩码。</param>
        /// <param name="timeunitmask">PV值，30S,150MS搜索掩码。</param>
        /// <param name="othertypemask">其它类型搜索掩码。</param>
        /// <param name="othertypemaskvalue">其它类型搜索掩码值，当othertypemask为：0.LocationStatus 1.Scan 2.Digitalset中时：0.OFF 1.ON 2.NONE。当othertypemask为：5.Average 6.ValueChange 7.SCADA 8.COMPdev 9.EXCmin 10.ExCDiv中时：0.OFF 1.ON。当othertypemask为：3.Location1 4.Location2 11.UserInt1 12.UserInt2 13.UserReal1 14.UserReal2中时：为整数型的值，如果有多个，以空格分隔，例如”1 2 3”。当othertypemask为：15.Tag中时：为模糊搜索的关键词。</param>
        /// <param name="mode">匹配模式。//NORMAL_SEARCH           0x0000                                                                  //FUZZY_SEARCH            0x0001                                                                  //IGNORESPACE_SEARCH      0x0002                                                                  //IGNORESPACEANDFUZZY_SEARCH      0x0003</param>
        /// <param name="ids">//存储搜索结果的内存的指针。通过gob_search_count返回的个数来分配内存空间。</param>
        /// <param name="count">//输入时IDS的个数。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_search_ex")]
        public static extern uint SearchEx(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string tagmask, [MarshalAs(UnmanagedType.LPStr)]string tablemask,
            [MarshalAs(UnmanagedType.LPStr)]string source, [MarshalAs(UnmanagedType.LPStr)]string unit,
            [MarshalAs(UnmanagedType.LPStr)]string desc, [MarshalAs(UnmanagedType.LPStr)]string instrument,
            [MarshalAs(UnmanagedType.LPStr)]string typemask, int classofmask, int timeunitmask, int othertypemask,
            [MarshalAs(UnmanagedType.LPStr)]string othertypemaskvalue,
            int mode, int[] ids, ref int count);



        /// <summary>
        /// 根据搜索条件获取Point数量。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="tagmask">测点名搜索掩码。</param>
        /// <param name="tablemask">表名搜索掩码。</param>
        /// <param name="source">源搜索掩码。</param>
        /// <param name="unit">单位搜索掩码。</param>
        /// <param name="desc">描述搜索掩码。</param>
        /// <param name="instrument">测量仪器由表搜索掩码。</param>
        /// <param name="typemask">4A,6L,3AC搜索掩码。</param>
        /// <param name="classofmask">测点类型搜索掩码。</param>
        /// <param name="timeunitmask">PV值，30S,150MS搜索掩码。</param>
        /// <param name="othertypemask">其它类型搜索掩码。</param>
        /// <param name="othertypemaskvalue">其它类型搜索掩码值，当othertypemask为：0.LocationStatus 1.Scan 2.Digitalset中时：0.OFF 1.ON 2.NONE。当othertypemask为：5.Average 6.ValueChange 7.SCADA 8.COMPdev 9.EXCmin 10.ExCDiv中时：0.OFF 1.ON。当othertypemask为：3.Location1 4.Location2 11.UserInt1 12.UserInt2 13.UserReal1 14.UserReal2中时：为整数型的值，如果有多个，以空格分隔，例如”1 2 3”。当othertypemask为：15.Tag中时：为模糊搜索的关键词。</param>
        /// <param name="count">返回找到point的个数。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_search_points_count")]
        public static extern uint SearchPointsCount(int handle,
            [MarshalAs(UnmanagedType.LPStr)]string tagmask, [MarshalAs(UnmanagedType.LPStr)]string tablemask,
            [MarshalAs(UnmanagedType.LPStr)]string source, [MarshalAs(UnmanagedType.LPStr)]string unit,
            [MarshalAs(UnmanagedType.LPStr)]string desc, [MarshalAs(UnmanagedType.LPStr)]string instrument,
            [MarshalAs(UnmanagedType.LPStr)]string typemask, int classofmask, int timeunitmask, int othertypemask,
            [MarshalAs(UnmanagedType.LPStr)]string othertypemaskvalue, ref int count);


        /// <summary>
        /// 分批按条件搜索。
        /// 由于该函数每次返回的IDS不超过65534个，很适合在网络状况较差的情况下使用. 
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="start">搜索起始位置</param>
        /// <param name="tagmask">测点名搜索掩码</param>
        /// <param name="tablemask">表名搜索掩码。</param>
        /// <param name="source">源搜索掩码。</param>
        /// <param name="unit">单位搜索掩码。</param>
        /// <param name="desc">描述搜索掩码。</param>
        /// <param name="instrument">测量仪器由表搜索掩码。</param>
        /// <param name="mode">匹配模式位掩码。</param>
        /// <param name="ids">存储搜索结果的内存的指针。通过gob_search_count返回的个数来分配内存空间。</param>
        /// <param name="count">返回找到的点的数量。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_search_in_batches")]
        public static extern uint SearchInBatches(int handle,
                    int start,
                    [MarshalAs(UnmanagedType.LPStr)]string tagmask, [MarshalAs(UnmanagedType.LPStr)]string tablemask,
                    [MarshalAs(UnmanagedType.LPStr)]string source, [MarshalAs(UnmanagedType.LPStr)]string unit,
                    [MarshalAs(UnmanagedType.LPStr)]string desc, [MarshalAs(UnmanagedType.LPStr)]string instrument, int mode, int[] ids, ref int count);

        /// <summary>
        /// 按ID删除表。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="id">表ID。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_remove_table_by_id")]
        public static extern uint RemoveTableById(int handle, int id);

        /// <summary>
        /// 按名字删除表。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="name">表名。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_remove_table_by_name")]
        public static extern uint RemoveTableByName(int handle, string name);

        /// <summary>
        /// 更新一个测点的细节信息。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="gBase">指向点基本属性数据结构的指针。</param>
        /// <param name="gScan">指向点扫描属性数据结构的指针。</param>
        /// <param name="gCalc">指向点1类计算属性数据结构的指针。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_update_point_property")]
        public static extern uint UpdatePointProperty(int handle,
                                          ref Sellelio_Point gBase, ref Sellelio_ScanPoint gScan,
                                          ref Sellelio_CalcPoint gCalc);


        /// <summary>
        /// 查找点ID，专门用于根据tableTag找到点标识的服务。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为要查找的总点数，返回时为找到的ID数。</param>
        /// <param name="table_dot_tags">输入的表名.测点名数组。</param>
        /// <param name="ids">返回的表名.测点名数组。</param>
        /// <param name="types">返回的点类型数组。</param>
        /// <param name="classof">返回的表名.测点名数组,单个字符，A,F,G,L。</param>
        /// <param name="use_ms">返回use_ms标志数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_find_points")]
        public static extern uint FindPoints(int handle, ref int count,
                   [In, Out]IntPtr[] table_dot_tags, int[] ids, int[] types, int[] classof, Int16[] use_ms);


        /// <summary>
        /// 根据所定的属性位置对测点ID排序。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为要排序的点的数量，返回时为查询到的数量。</param>
        /// <param name="ids">要排序的id序列,IN/OUT。</param>
        /// <param name="index">所排序的索引值,从1开始计算。</param>
        /// <param name="flag">返回时的ID排序方式，从小到大排序还是从大到小排序。0：升序排列 1：降序排列。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_sort_points")]
        public static extern uint SortPoints(int handle, int count, int[] ids, int index, UInt32 flag);

        /// <summary>
        /// 修改表名。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="tab_id">要修改的表id。</param>
        /// <param name="name">要修改到的表名。</param>
        /// <returns></returns>
        [DllImport(API_DLL, EntryPoint = "gob_update_table_name")]
        public static extern uint UpdateTableName(int handle, int tab_id, string name);


        /// <summary>
        /// 根据表ID修改表描述。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="tab_id">表ID。</param>
        /// <param name="desc">修改到的表描述内容。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_update_table_desc_by_id")]
        public static extern uint UpdateTableDescById(int handle, int tab_id, string desc);

        /// <summary>
        /// 根据名字修改表描述。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="name">表名。</param>
        /// <param name="desc">修改到的表描述内容。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_update_table_desc_by_name")]
        public static extern uint UpdateTableDescByName(int handle, string name, string desc);


        //-------------------------------回收站-----------------------

        /// <summary>
        /// 从回收站中恢复原来的点，
        /// 所恢复出来的点是个已配置的点（InService=0），如需要还需要手动启用。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="table_id">表标识。</param>
        /// <param name="point_id">点标识。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_recover_point")]
        public static extern uint RecoverPoint(int handle, int table_id, int point_id);

        /// <summary>
        /// 清除回收站中的某个点。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="id">点标识。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_purge_point")]
        public static extern uint PurgePoint(int handle, int id);

        /// <summary>
        /// 查询回收站中点的个数。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">返回值－返回的表对象个数。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_recycled_points_count")]
        public static extern uint GetRecycledPointsCount(int handle, ref int count);

        /// <summary>
        /// 在回收站中查询所有点的标识。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄</param>
        /// <param name="ids">返回时为服务器端返回的ID点的。</param>
        /// <param name="count">输入时为要查找的总点数，返回时为找到的ID数。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_recycled_points")]
        public static extern uint GetRecycledPoints(int handle, int[] ids, ref int count);

        /// <summary>
        /// 在回收站中搜索点的标识。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="tagmask">测点名搜索掩码。</param>
        /// <param name="tablemask">表名搜索掩码。</param>
        /// <param name="source">源搜索掩码。</param>
        /// <param name="unit">单位搜索掩码。</param>
        /// <param name="desc">描述搜索掩码。</param>
        /// <param name="instrument">测量仪器由表搜索掩码。</param>
        /// <param name="mode">匹配模式位掩码。</param>
        /// <param name="ids">返回点标识的数组，调用函数之前应该为ids数组分配count*4个字节的内存空间。</param>
        /// <param name="count">返回找到的点的数量</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_search_recycled_points")]
        public static extern uint SearchRecycledPoints(int handle,
                [MarshalAs(UnmanagedType.LPStr)]string tagmask, [MarshalAs(UnmanagedType.LPStr)]string tablemask,
                [MarshalAs(UnmanagedType.LPStr)]string source, [MarshalAs(UnmanagedType.LPStr)]string unit,
                [MarshalAs(UnmanagedType.LPStr)]string desc, [MarshalAs(UnmanagedType.LPStr)]string instrument,
                int mode, int[] ids, ref int count);

        /// <summary>
        /// 分批在回收站中搜索点的标识。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="start">搜索起始位置。</param>
        /// <param name="tagmask">名搜索掩码。</param>
        /// <param name="fullmask">表名搜索掩码。</param>
        /// <param name="source">源搜索掩码。</param>
        /// <param name="unit">单位搜索掩码。</param>
        /// <param name="desc">描述搜索掩码。</param>
        /// <param name="instrument">测量仪器由表搜索掩码。</param>
        /// <param name="mode">NORMAL_SEARCH           0x0000                                                                  //FUZZY_SEARCH            0x0001                                                                  //IGNORESPACE_SEARCH      0x0002                                                                  //IGNORESPACEANDFUZZY_SEARCH      0x0003</param>
        /// <param name="ids">返回点ID数组。</param>
        /// <param name="count">回收站中的点数。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_search_recycled_points_in_batches")]
        public static extern uint SearchRecycledPointsInBatches(int handle,
                int start,
                [MarshalAs(UnmanagedType.LPStr)]string tagmask, [MarshalAs(UnmanagedType.LPStr)]string fullmask,
                [MarshalAs(UnmanagedType.LPStr)]string source, [MarshalAs(UnmanagedType.LPStr)]string unit,
                [MarshalAs(UnmanagedType.LPStr)]string desc, [MarshalAs(UnmanagedType.LPStr)]string instrument, int mode, int[] ids, ref int count);

        /// <summary>
        /// 查询回收站中的具体点。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="gBase">点基本属性。</param>
        /// <param name="gScan">点扫描属性。</param>
        /// <param name="gCalc">点计算属性。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_recycled_point_property")]
        public static extern uint GetRecycledPointProperty(int handle,
                                    ref Sellelio_Point gBase, ref Sellelio_ScanPoint gScan, ref Sellelio_CalcPoint gCalc);

        /// <summary>
        /// 清除回收站。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_clear_recycler")]
        public static extern uint ClearRecycler(int handle);

        /// <summary>
        /// 订阅点信息变化。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="callback">表点改变的回调函数。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_subscribe_tags")]
        public static extern uint SubscribeTags(int handle, RTDB.Data.Client.Delegate.Gob_Tags_Change_Delegate callback);



        /// <summary>
        /// 取消订阅点信息变化
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_cancel_subscribe_tags")]
        public static extern uint CancelSubscribeTags(int handle);


        //-----------------------命名类型----------------
        /// <summary>
        /// 创建一个命名类型。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="name">名名类型新类型的名。</param>
        /// <param name="fieldCount">字段个数。</param>
        /// <param name="fields">字段，注意：每个字段的名长度不能大于31，字段的个数取值范围为1到GOLDEN_MAX_ITEMS_NUM(300)。Status字段的个数不能小于1或大于2。FractionalSeconds，Quality字段都各最多只能有1个。</param>
        /// <param name="desc">描述命名类型的描述。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_create_named_type")]
        public static extern uint CreateNamedType(int handle, string name, int fieldCount, [In, Out]Sellelio_DataTypeField[] fields, string desc);

        /// <summary>
        /// 查询命名类型的数量。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">返回找到的点的数量。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_named_types_count")]
        public static extern uint GetNamedTypesCount(int handle, ref int count);

        /// <summary>
        /// 批量查询所有命名类型。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变name指针的个数，返回时为返回的个数。</param>
        /// <param name="names">返回命名类型名。</param>
        /// <param name="fieldsCounts">返回有命名类型的字段个数。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_all_named_types")]
        public static extern uint GetAllNamedTypes(int handle, ref int count, [In, Out]IntPtr[] names, int[] fieldsCounts);


        /// <summary>
        /// 查询某命名类型。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="name">命名类型名。</param>
        /// <param name="count">输入时为查询点field结构数组的大小，输出时为实际的点数量。</param>
        /// <param name="fields">返回有命名类型的字段信息。</param>
        /// <param name="typeSizes">。不用。</param>
        /// <param name="desc">返回有命名类型的描述。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_named_type")]
        public static extern uint GetNamedType(int handle, string name, ref int count, [In, Out]Sellelio_DataTypeField[] fields, int[] typeSizes, System.Text.StringBuilder desc);

        /// <summary>
        /// 删除命名类型。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="name">要删除的命名类型的名。</param>
        /// <param name="reserved">保留，必须为0</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_remove_named_type")]
        public static extern uint RemoveNamedType(int handle, string name, int reserved = 0);


        /// <summary>
        /// 批量查询命名类型属性中的名字段属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变name指针的个数，返回时为返回的个数。</param> 
        /// <param name="ids">命名类型的标识数组。</param>
        /// <param name="names">命名类型的名数组数组。</param>
        /// <param name="fieldsCount">返回有命名类型的字段个数数组。</param>
        /// <param name="errors">返回错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_named_type_names_property")]
        public static extern uint GetNamedTypeNamesProperty(int handle, ref int count, int[] ids, [In, Out]IntPtr[] names, int[] fieldsCount, UInt32[] errors);


        /// <summary>
        /// 批量查询回收站中的命名类型属性中的名字段属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变name指针的个数，返回时为返回的个数。</param> 
        /// <param name="ids">命名类型的标识数组。</param>
        /// <param name="names">命名类型的名数组数组。</param>
        /// <param name="fieldsCount">返回有命名类型的字段个数数组。</param>
        /// <param name="errors">返回错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_recycled_named_type_names_property")]
        public static extern uint GetRecycledNamedTypeNamesProperty(int handle, ref int count, int[] ids, [In, Out]IntPtr[] names, int[] fieldsCount, UInt32[] errors);

        /// <summary>
        /// 查询某命名类型的点个数。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="name">命名类型名。</param>
        /// <param name="count">返回名命名类型点的个数。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_named_type_points_count")]
        public static extern uint GetNamedTypePointsCount(int handle, string name, ref int count);

        /// <summary>
        /// 查询基本类型的点个数。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="type">基本类型的类型。</param>
        /// <param name="count">返回基本类型点的个数。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_base_type_points_count")]
        public static extern uint GetBaseTypePointsCount(int handle, int type, ref int count);

        /// <summary>
        /// 修改命名类型。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="name">旧的命名类型名。</param>
        /// <param name="modifyName">新的命名类型的名字。</param>
        /// <param name="modifyDesc">新的命名类型描述。</param>
        /// <param name="modifyFieldName">修改后字段名数组。</param>
        /// <param name="modifyFieldDesc">修改后的字段描述数组。</param>
        /// <param name="fieldCount">字段个数（用于描述数组占用几字节）。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_modify_named_type")]
        public static extern uint ModifyNamedType(int handle, string name, string modifyName, string modifyDesc,
                           [In, Out]string[] modifyFieldName, [In, Out]string[] modifyFieldDesc, int fieldCount);


        //---------- 一组点的部分属性－－－－－－－－
        /// <summary>
        /// 批量查询点类型属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">返回id数组。</param>
        /// <param name="types">类型数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_types_prpperty")]
        public static extern uint GetTypesProperties(int handle, ref int count, int[] ids, int[] types, UInt32[] errors);


        /// <summary>
        /// 批量查询点测点名属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="tagnames">返回测点名数组。</param>
        /// <param name="errors">返回错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_tags_prpperty")]
        public static extern uint GetTagNamesProperties(int handle, ref int count, int[] ids, [In, Out]IntPtr[] tagnames, UInt32[] errors);


        /// <summary>
        /// 批量查询点table_dot_tag属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="tableTags">返回的table_dot_tag数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>
        [DllImport(API_DLL, EntryPoint = "gob_get_table_dot_tags_prpperty")]
        public static extern uint GetTableTagNamesProperties(int handle, ref int count, int[] ids, [In, Out]IntPtr[] tableTags, UInt32[] errors);


        /// <summary>
        /// 批量查询点locations1属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="locations">返回的locations1数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_location1s_prpperty")]
        public static extern uint GetLocation1Properties(int handle, ref int count, int[] ids, int[] locations, UInt32[] errors);


        /// <summary>
        /// 批量查询点locations2属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="locations">返回的locations2数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_location2s_prpperty")]
        public static extern uint GetLocation2Properties(int handle, ref int count, int[] ids, int[] locations, UInt32[] errors);


        /// <summary>
        /// 批量查询点locations3属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="locations">返回的locations3数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_location3s_prpperty")]
        public static extern uint GetLocation3Properties(int handle, ref int count, int[] ids, int[] locations, UInt32[] errors);


        /// <summary>
        /// 批量查询点locations4属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="locations">返回的locations4数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_location4s_prpperty")]
        public static extern uint GetLocation4Properties(int handle, ref int count, int[] ids, int[] locations, UInt32[] errors);

        /// <summary>
        /// 批量查询点locations5属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="locations">返回的locations5数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_location5s_prpperty")]
        public static extern uint GetLocation5Properties(int handle, ref int count, int[] ids, int[] locations, UInt32[] errors);


        /// <summary>
        /// 批量查询点ms属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="mses">返回的ms数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_ms_prpperty")]
        public static extern uint GetMsProperties(int handle, ref int count, int[] ids, byte[] mses, UInt32[] errors);


        /// <summary>
        /// 批量查询点compdevs属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="compdevs">返回的compdevs数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_compdevs_prpperty")]
        public static extern uint GetCompdevsProperties(int handle, ref int count, int[] ids, float[] compdevs, UInt32[] errors);


        /// <summary>
        /// 批量查询点compmaxs属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="compmaxs">返回的compmaxs数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_compmaxs_prpperty")]
        public static extern uint GetCompmaxsProperties(int handle, ref int count, int[] ids, int[] compmaxs, UInt32[] errors);

        /// <summary>
        /// 批量查询点compmins属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="compmins">返回的compmins数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_compmins_prpperty")]
        public static extern uint GetCompminsProperties(int handle, ref int count, int[] ids, int[] compmins, UInt32[] errors);


        /// <summary>
        /// 批量查询点excdevs属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="excdevs">返回的excdevs数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_excdevs_prpperty")]
        public static extern uint GetExcdevsProperties(int handle, ref int count, int[] ids, float[] excdevs, UInt32[] errors);

        /// <summary>
        /// 批量查询点excmaxs属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="excmaxs">返回的excmaxs数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_excmaxs_prpperty")]
        public static extern uint GetExcMaxsProperties(int handle, ref int count, int[] ids, int[] excmaxs, UInt32[] errors);


        /// <summary>
        /// 批量查询点excmins属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="excmins">返回的excmins数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_excmins_prpperty")]
        public static extern uint GetExcMinsProperties(int handle, ref int count, int[] ids, int[] excmins, UInt32[] errors);

        /// <summary>
        /// 批量查询点classofs属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="classofs">返回的classofs数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_classofs_prpperty")]
        public static extern uint GetClassofsProperties(int handle, ref int count, int[] ids, byte[] classofs, UInt32[] errors);

        /// <summary>
        /// 批量查询点tables属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="tables">返回的tables数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_tables_prpperty")]
        public static extern uint GetTablesProperties(int handle, ref int count, int[] ids, UInt16[] tables, UInt32[] errors);

        /// <summary>
        /// 批量查询点summarys属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="summarys">返回的summarys数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_summarys_prpperty")]
        public static extern uint GetSummarysProperties(int handle, ref int count, int[] ids, byte[] summarys, UInt32[] errors);

        /// <summary>
        /// 批量查询点mirrors属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="mirrors">返回的mirrors数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_mirrors_prpperty")]
        public static extern uint GetMirrorsProperties(int handle, ref int count, int[] ids, byte[] mirrors, UInt32[] errors);
        /// <summary>
        /// 批量查询点compress属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="compress">返回的compress数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_compress_prpperty")]
        public static extern uint GetCompressProperties(int handle, ref int count, int[] ids, byte[] compress, UInt32[] errors);
        /// <summary>
        /// 批量查询点steps属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="steps">返回的steps数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_steps_prpperty")]
        public static extern uint GetStepsProperties(int handle, ref int count, int[] ids, byte[] steps, UInt32[] errors);
        /// <summary>
        /// 批量查询点shutdowns属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="shutdowns">返回的shutdowns数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_shutdowns_prpperty")]
        public static extern uint GetShutDownsProperties(int handle, ref int count, int[] ids, byte[] shutdowns, UInt32[] errors);
        /// <summary>
        /// 批量查询点archives属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="archives">返回的archives数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_archives_prpperty")]
        public static extern uint GetArchivesProperties(int handle, ref int count, int[] ids, byte[] archives, UInt32[] errors);

        /// <summary>
        /// 批量查询点descs属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="descs">返回的descs数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_descs_prpperty")]
        public static extern uint GetDescsProperties(int handle, ref int count, int[] ids, [In, Out]IntPtr[] descs, UInt32[] errors);
        /// <summary>
        /// 批量查询点units属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="units">返回的units数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_units_prpperty")]
        public static extern uint GetUnitsProperties(int handle, ref int count, int[] ids, [In, Out]IntPtr[] units, UInt32[] errors);
        /// <summary>
        /// 批量查询点changers属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="changers">返回的changers数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_changers_prpperty")]
        public static extern uint GetChangersProperties(int handle, ref int count, int[] ids, [In, Out]IntPtr[] changers, UInt32[] errors);
        /// <summary>
        /// 批量查询点creators属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="creators">返回的creators数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_creators_prpperty")]
        public static extern uint GetCreatorsProperties(int handle, ref int count, int[] ids, [In, Out]IntPtr[] creators, UInt32[] errors);
        /// <summary>
        /// 批量查询点lowlimits属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="lowlimits">返回的lowlimits数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_lowlimits_prpperty")]
        public static extern uint GetLowLimitsProperties(int handle, ref int count, int[] ids, float[] lowlimits, UInt32[] errors);
        /// <summary>
        /// 批量查询点highlimits属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="highlimits">返回的highlimits数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_highlimits_prpperty")]
        public static extern uint GetHighLimitsProperties(int handle, ref int count, int[] ids, float[] highlimits, UInt32[] errors);
        /// <summary>
        /// 批量查询点typicals属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="typicals">返回的typicals数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_typicals_prpperty")]
        public static extern uint GetTypicalsProperties(int handle, ref int count, int[] ids, float[] typicals, UInt32[] errors);

        /// <summary>
        /// 批量查询点changedates属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="changedates">返回的changedates数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_changedates_prpperty")]
        public static extern uint GetChangeDatesProperties(int handle, ref int count, int[] ids, int[] changedates, UInt32[] errors);

        /// <summary>
        /// 批量查询点createdates属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="createdates">返回的createdates数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_createdates_prpperty")]
        public static extern uint GetCreateDatesProperties(int handle, ref int count, int[] ids, int[] createdates, UInt32[] errors);


        /// <summary>
        /// 批量查询点digits属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="digits">返回的digits数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_digits_prpperty")]
        public static extern uint GetDigitsProperties(int handle, ref int count, int[] ids, Int16[] digits, UInt32[] errors);


        /// <summary>
        /// 批量查询点compdevpercents属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="compdevpercents">返回的compdevpercents数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_compdevpercents_prpperty")]
        public static extern uint GetCompdevPercentsProperties(int handle, ref int count, int[] ids, float[] compdevpercents, UInt32[] errors);

        /// <summary>
        /// 批量查询点excdevpercents属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="excdevpercents">返回的excdevpercents数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_excdevpercents_prpperty")]
        public static extern uint GetExcdevPercentsProperties(int handle, ref int count, int[] ids, float[] excdevpercents, UInt32[] errors);

        /// <summary>
        /// 批量查询点sources属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="sources">返回的sources数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_sources_prpperty")]
        public static extern uint GetSourcesProperties(int handle, ref int count, int[] ids, [In, Out]IntPtr[] sources, UInt32[] errors);
        /// <summary>
        /// 批量查询点scans属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="scans">返回的scans数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_scans_prpperty")]
        public static extern uint GetScansProperties(int handle, ref int count, int[] ids, byte[] scans, UInt32[] errors);
        /// <summary>
        /// 批量查询点instruments属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="instruments">返回的instruments数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_instruments_prpperty")]
        public static extern uint GetInstrumentsProperties(int handle, ref int count, int[] ids, [In, Out]IntPtr[] instruments, UInt32[] errors);
        /// <summary>
        /// 批量查询点userint1s属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="userint1s">返回的userint1s数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_userint1s_prpperty")]
        public static extern uint GetUserInt1sProperties(int handle, ref int count, int[] ids, int[] userint1s, UInt32[] errors);
        /// <summary>
        /// 批量查询点userint2s属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="userint2s">返回的userint2s数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_userint2s_prpperty")]
        public static extern uint GetUserInt2sProperties(int handle, ref int count, int[] ids, int[] userint2s, UInt32[] errors);

        /// <summary>
        /// 批量查询点userreal1s属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="userreal1s">返回的userreal1s数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_userreal1s_prpperty")]
        public static extern uint GetUserReal1sProperties(int handle, ref int count, int[] ids, float[] userreal1s, UInt32[] errors);

        /// <summary>
        /// 批量查询点userreal2s属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="userreal2s">返回的userreal2s数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_userreal2s_prpperty")]
        public static extern uint GetUserReal2sProperties(int handle, ref int count, int[] ids, float[] userreal2s, UInt32[] errors);

        /// <summary>
        /// 批量查询点equations属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="equations">返回的equations数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_equations_prpperty")]
        public static extern uint GetEquationsProperties(int handle, ref int count, int[] ids, [In, Out]IntPtr[] equations, UInt32[] errors);
        /// <summary>
        /// 批量查询点triggers属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="triggers">返回的triggers数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_triggers_prpperty")]
        public static extern uint GetTriggersProperties(int handle, ref int count, int[] ids, byte[] triggers, UInt32[] errors);

        /// <summary>
        /// 批量查询点timecopys属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="timecopys">返回的timecopys数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_timecopys_prpperty")]
        public static extern uint GetTimecopysProperties(int handle, ref int count, int[] ids, byte[] timecopys, UInt32[] errors);
        /// <summary>
        /// 批量查询点periods属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为变类型指针的个数，返回时为返回的个数。</param>
        /// <param name="ids">id数组。</param>
        /// <param name="periods">返回的periods数组。</param>
        /// <param name="errors">错误码数组。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_periods_prpperty")]
        public static extern uint GetPeriodsProperties(int handle, ref int count, int[] ids, int[] periods, UInt32[] errors);

        /// <summary>
        /// 查询是否将全部内存数据加载到内存中。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="loadMemoryFlag">是否已开启加载到内存标识。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_query_load_memory")]
        public static extern uint QueryLoadMemory(int handle, out Int32 loadMemoryFlag);


        /// <summary>
        /// 修改一个测点设备类型，如果点加载到内存中，全部内存数据加载到内存中。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="loadMemoryFlag">是否已开启加载到内存标识。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_set_load_memory")]
        public static extern uint SetLoadMemory(int handle, out Int32 loadMemoryFlag);


        /// <summary>
        /// 查询加载全部数据到内存中所需内存大小。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="loadMemoryFlag">是否已开启加载到内存标识。</param>
        /// <param name="needMemorySize">所需内存大小。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_query_need_memory_size")]
        public static extern uint QueryNeedMemorySize(int handle, ref Int32 loadMemoryFlag, out Int64 needMemorySize);

        /// <summary>
        /// 通过方程式ID获取方程式。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="id">方程式ID。</param>
        /// <param name="equation">方程式。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_equation_by_id")]
        public static extern uint GetEquationById(int handle, Int32 id, IntPtr equation);


        /// <summary>
        /// 通过方程式文件名获取方程式。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="fileName">方程式文件名（.cmp）。</param>
        /// <param name="equation">方程式。</param>
        /// <returns>true:成功，false:失败。</returns>        
        [DllImport(API_DLL, EntryPoint = "gob_get_equation_by_file_name")]
        public static extern uint GetEquationByFileName(int handle, string fileName, IntPtr equation);

        //----------------------- 最大值反馈 ---------------------
        /// <summary>
        /// 创建一个最大值反馈点。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="basePoint">点基本属性数据结构。</param>
        /// <param name="scanPoint">点扫描属性数据结构。</param>
        /// <param name="maxCalcPoint">最大值反馈计算属性数据结构。</param>
        /// <returns>true:成功，false:失败。</returns>
        [DllImport(API_DLL, EntryPoint = "gob_insert_max_point")]
        public static extern uint InsertMaxPoint(int handle,
                                          ref Sellelio_Point basePoint, ref Sellelio_ScanPoint scanPoint, IntPtr maxCalcPoint);

        /// <summary>
        /// 批量获取最大值反馈点的属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="count">输入时为怕传递的数组的元素个数，返回时为返回的元素个数。</param>
        /// <param name="basePoint">点基本属性数据结构的指针数组。</param>
        /// <param name="scanPoint">点扫描属性数据结构的指针数组。</param>
        /// <param name="maxCalcPoint">最大值反馈计算属性数据结构的指针数组。</param>
        /// <param name="errors">错误码数组，当标识为0时，表示取得属性成功。其他为失败返回的错误码。</param>
        /// <returns>true:成功，false:失败。</returns>
        [DllImport(API_DLL, EntryPoint = "gob_get_max_points_property")]
        public static extern uint GetMaxPointsProperty(int handle, int count,
            [In, Out]Sellelio_Point[] basePoint, [In, Out]Sellelio_ScanPoint[] scanPoint, [In, Out]Sellelio_MaxCalcPoint[] maxCalcPoint, UInt32[] errors);

        /// <summary>
        /// 获取最大值反馈点回收站中的属性。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="gBase">点基本属性数据结构。</param>
        /// <param name="gScan">点扫描属性数据结构。</param>
        /// <param name="gCalc">最大值反馈计算属性数据结构。</param>
        /// <returns>true:成功，false:失败。</returns>
        [DllImport(API_DLL, EntryPoint = "gob_get_recycled_max_point_property",
                        CharSet = CharSet.Ansi)]
        public static extern uint GetRecycledMaxPointProperty(int handle, IntPtr gBase, IntPtr gScan, IntPtr gCalc);

        /// <summary>
        /// 修改一个最大值反馈点设备类型。
        /// </summary>
        /// <param name="handle">连接rtdb的句柄。</param>
        /// <param name="gBase">点基本属性数据结构。</param>
        /// <param name="gScan">点扫描属性数据结构。</param>
        /// <param name="gCalc">最大值反馈计算属性数据结构。</param>
        /// <returns>true:成功，false:失败。</returns>
        [DllImport(API_DLL, EntryPoint = "gob_update_max_point_property",
                        CharSet = CharSet.Ansi)]
        public static extern uint UpdateMaxPointProperty(int handle, IntPtr gBase, IntPtr gScan, IntPtr gCalc);

    }
}
