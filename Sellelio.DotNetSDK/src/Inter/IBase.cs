/*
 * Declares configuration for tables, points, named types and the recycle bin. SetConnection is the
 * only member that takes a connection. Points come in several shapes, each with its own insert and
 * property calls: FullPoint, MinPoint, NamedTypePoint and the MaxPoint calls. Searches return int
 * ids. Those ids feed the many batch getters, each of which takes an int[] of ids. Recycled points
 * and named types have their own lookups alongside the live ones.
 */
using System;
using System.Collections.Generic;
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Model;
using Sellelio.DotNetSDK.Model.Archive;
using Sellelio.DotNetSDK.Model.Base;
using Sellelio.DotNetSDK.Model.Computer;
using Sellelio.DotNetSDK.Model.Data;

namespace Sellelio.DotNetSDK.Inter
{
    public interface IBase
    {
        void SetConnection(RTDBConnection conn);

        //组态
        int AppendTable(string tableName, string desc);   //增加表
        int GetTablesCount();   //获取表的个数
        int[] GetTablesId();    //获取所有表id
        int GetTableSizeById(int id);   //通过表id获取该表的点容量
        int GetTableSizeByName(string name);    //通过表名获取该表的点容量
        Table GetTablePropertyById(int id); //通过表id获取表属性
        Table GetTablePropertyByName(string name);  //通过表名获取表属性
        bool ExistTable(string tableName);  //判断表是否存在
        /// <summary>
        /// Point inserts return an int, while CreateNamedType and the Update calls return bool.
        /// </summary>
        int InsertPoint(FullPoint fullPoint);   //添加普通点
        int InsertMinPoint(MinPoint minPoint);  //添加精简点
        int InsertNamedTypePoint(NamedTypePoint namedTypePoint);    //添加自定义点
        bool CreateNamedType(string namedTypeName, NameDataTypeField[] fields, string desc); //创建自定义类型
        int GetNamedTypesCount();   //获取自定义类型个数
        string[] GetAllNamedTypes();    //获取所有自定义类型名
        /// <summary>
        /// Unlike GetNamedTypeNamesProperty, this takes no id list and returns the Base-suffixed
        /// entry type.
        /// </summary>
        List<NamedTypeNameToFieldsCountBase> GetAllNamedTypesAndFieldsCount();  //获取所有自定义类型(包括Base类型)与对应的字段数目
        NamedType GetNamedType(string name);    //通过自定义类型名查询自定义类型属性
        bool RemoveNamedType(string name);  //删除自定义类型
        /// <summary>
        /// This and GetRecycledNamedTypeNamesProperty share the same signature shape: an id array
        /// in, a NamedTypeNameToFieldsCount list out.
        /// </summary>
        List<NamedTypeNameToFieldsCount> GetNamedTypeNamesProperty(int[] ids);  //通过自定义类型ids列表查属性
        List<NamedTypeNameToFieldsCount> GetRecycledNamedTypeNamesProperty(int[] ids);  //通过自定义类型ids列表查回收站中的属性
        bool RemovePointById(int id);   //通过id删除点
        bool RemovePointByName(string name);    //通过名字删除点
        List<FullPoint> GetPointsProperty(int[] ids);   //批量查询点属性
        Entity<MinPoint> GetMinPointProperty(string[] tableTags);   //批量查询精简点属性
        /// <summary>
        /// This is overloaded on the condition type. The SearchConditionTotal form takes the same
        /// condition type as SearchPointsCount, so one condition object can serve both a count and
        /// a fetch.
        /// </summary>
        int[] Search(SearchCondition condition, int count, DataSort sort); //批量查询点id
        int[] Search(SearchConditionTotal condition, int count, DataSort sort);    //批量查询点id增强查询条件
        int SearchPointsCount(SearchConditionTotal condition);  //查询符合查询条件的点数量
        /// <summary>
        /// Adds a leading start argument to the Search parameters and returns an Entity&lt;int&gt;
        /// rather than a bare array. The rest of the order stays condition, count, sort.
        /// </summary>
        Entity<int> SearchInBatches(int start, SearchCondition condition, int count, DataSort sort); //以批量方式查询点列表
        bool RemoveTableById(int id);   //通过id删除表
        bool RemoveTableByName(string tableName);   //通过名称删除表
        bool UpdatePointProperty(FullPoint fullPoint);  //更改点属性
        List<MinPoint> FindPoints(string[] tableTags);  //查询tags
        void SortPoints(int[] ids, TagFieldIndex index, TagSortFlag flag);  //对tag排序
        bool UpdateTableName(int tableId, string tableName);    //修改表名
        bool UpdateTableDescById(int tableId, string desc); //通过表id修改表的描述
        bool UpdateTableDescByName(string tableName, string desc);  //通过表名修改表的描述

        //回收站
        bool RecoverPoint(int tableId, int pointId);    //通过id项tableId恢复pointId
        bool PurgePoint(int pointId);   //清空某点
        int GetRecycledPointsCount();   //获取回收站中的点数
        Entity<int> GetRecycledPoints(int count);   //获取回收站中的点列表
        /// <summary>
        /// The parameter order here is condition, sort, count, whereas Search takes condition,
        /// count, sort. Because int and DataSort differ in type, arguments copied positionally from
        /// a Search call will not compile.
        /// </summary>
        Entity<int> SearchRecycledPoints(SearchCondition condition, DataSort sort, int count);  //在回收站中查询点
        Entity<int> SearchRecycledPointsInBatches(int start, SearchCondition condition, DataSort sort, int count); //从回收站查询点
        FullPoint GetRecycledPointProperty(int id); //查回收站中某点的属性
        bool ClearRecycler();   //清空回收站
        /// <summary>
        /// CancelSubscribeTags is the matching call, but it takes an int handler rather than the
        /// delegate.
        /// </summary>
        void SubscribeTags(TagsChangeDelegate callBack); //订阅tags列表
        bool CancelSubscribeTags(int handler);   //取消订阅tags列表

        //基础类型
        int GetNamedTypePointsCount(string name);   //获取某自定义类型的点个数
        int GetBaseTypePointsCount(DataType type);  //获取某种Base类型的点个数
        bool ModifyNamedType(string namedTypeName, string modifyNamedTypeName, string modifyNamedTypeDesc, string[] modifyFieldName, string[] modifyFieldDesc);  //修改自定义数据类型
        /// <summary>
        /// From here to GetPeriods, each getter takes an id array and returns an array or list of
        /// one property type. GetLocationsProperties, GetUserInts and GetUserReals also take an
        /// enum choosing which variant to read.
        /// </summary>
        List<PropertyValueType> GetTypesProperties(int[] ids);  //获取所有tag的PointName和PointValueType
        List<DataType> GetPointValueTypes(int[] ids);   //载入pointValueType列表
        List<PropertyPointTableTag> GetTagNamesProperties(int[] ids);   //获取所有tag的point_tag_name
        string[] GetTagNames(int[] ids);    //获取tagname列表
        List<PropertyPointTableTag> GetTableTagNamesProperties(int[] ids);  //获取所有tag的table_point_tag_name
        string[] GetTableTagNames(int[] ids);   //获取所有的表点名
        List<PropertyLocations> GetLocationsProperties(int[] ids, LocationValue location);  //获取所有tag的Locations混合属性
        int[] GetMses(int[] ids);   //获取所有tag间隔
        float[] GetCompdevs(int[] ids); //获取所有tag的死区
        int[] GetCompmaxs(int[] ids);   //获取所有tag的最大压缩时间
        int[] GetCompmins(int[] ids);   //获取所有tag的最小压缩时间
        float[] GetExcdevs(int[] ids);  //获取所有tag的精度
        int[] GetExcMaxs(int[] ids);    //获取所有tag的最大上传值
        int[] GetExcMins(int[] ids);    //获取所有tag的最小上传值
        byte[] GetClassofs(int[] ids);  //获取所有tag的分类码
        ushort[] GetTables(int[] ids);  //获取所有tag的所属表ID
        bool[] GetSummarys(int[] ids);  //获取所有tag的是否保存历史
        bool[] GetMirrors(int[] ids);   //获取所有tag的是否镜像存盘
        bool[] GetCompress(int[] ids);  //获取所有tag的是否压缩
        bool[] GetSteps(int[] ids);     //获取所有tag的是否开关量
        bool[] GetShutDowns(int[] ids); //获取所有tag的是否关机计算
        bool[] GetArchives(int[] ids);  //获取所有tag的是否保存归档
        string[] GetDescs(int[] ids);      //获取所有tag的描述
        string[] GetUnits(int[] ids);      //获取所有tag的工程单位
        string[] GetChangers(int[] ids);   //获取所有tag的最后修改人
        string[] GetCreators(int[] ids);   //获取所有tag的创建人
        float[] GetLowLimits(int[] ids);   //获取所有tag的最小量程
        float[] GetHighLimits(int[] ids);  //获取所有tag的最大量程
        float[] GetTypicals(int[] ids);    //获取所有tag的典型值
        DateTime[] GetChangeDates(int[] ids);  //获取所有tag的最近修改时间
        DateTime[] GetCreateDates(int[] ids);  //获取所有tag的创建时间
        short[] GetDigits(int[] ids);          //获取所有tag的显示精度
        float[] GetCompdevPercents(int[] ids); //获取所有tag的测量死区百分比
        float[] GetExcdevPercents(int[] ids);  //获取所有tag的测量精度百分比
        string[] GetSources(int[] ids);        //获取所有tag的关联设备名
        bool[] GetIsScans(int[] ids);          //获取所有tag的是否数据扫描
        string[] GetInstruments(int[] ids);    //获取所有tag的关联设备位号
        int[] GetUserInts(int[] ids, UserIntValue userint);    //获取所有tag的用户自定义整型
        float[] GetUserReals(int[] ids, UserRealValue userreal);  //获取所有tag的用户自定义浮点型
        string[] GetEquations(int[] ids);                      //获取所有tag的计算公式
        byte[] GetTriggers(int[] ids);                         //获取所有tag的计算公式触发类型
        byte[] GetTimecopys(int[] ids);                        //获取所有tag的计算公式同步类型
        int[] GetPeriods(int[] ids);                           //获取所有tag的计算周期
        /// <summary>
        /// QueryLoadMemory and SetLoadMemory exchange whole TagLoadMemoryFlag arrays, while
        /// QueryNeedMemorySize takes a single flag and returns a long.
        /// </summary>
        TagLoadMemoryFlag[] QueryLoadMemory();                 //查询内存驻留标识
        int SetLoadMemory(TagLoadMemoryFlag[] loadMemoryFlag); //设置驻留标识
        long QueryNeedMemorySize(TagLoadMemoryFlag loadMemoryFlag);//查询需要的驻留内存大小
        string GetEquationById(int id);//通过id获取公式
        string GetEquationByFileName(string fileName);//通过公式文件名查询公式
        /// <summary>
        /// The MaxPoint calls reuse FullPoint rather than a separate type.
        /// GetRecycledMaxPointProperty takes a FullPoint rather than an id as
        /// GetRecycledPointProperty does. GetMaxPointsProperty returns an array rather than a List.
        /// </summary>
        int InsertMaxPoint(FullPoint fullPoint);//插入大赛点
        FullPoint[] GetMaxPointsProperty(int[] ids);//获取大赛点属性
        FullPoint GetRecycledMaxPointProperty(FullPoint fullPoint);//查询回收站中某点的大赛点属性
        bool UpdateMaxPointProperty(FullPoint fullPoint);//修改大赛点属性
    }
}
