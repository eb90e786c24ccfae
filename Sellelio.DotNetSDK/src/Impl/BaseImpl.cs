/*
 * Wraps the native `RTDB.Data.Client.BaseFunctions` calls for tables, points, named (structured)
 * types, recycled points, per-point property arrays, load-memory flags and equations behind the
 * `IBase` interface. Each method takes the handle from the held `RTDBConnection` and prepares the
 * native arguments. It either converts SDK model objects into `Sellelio_*` structs through
 * `RTDBConvert`, or allocates one unmanaged buffer per string it expects back. It then makes the
 * call and turns a failing result code into an `RTDBException` through the `GetErrorMessage`
 * overloads, which can also free the caller's buffers. The batch property getters mostly share one
 * shape: arrays sized to the id count, a per-id errors array, and a count check by
 * `SmallErrorCodeHandle`. `SetConnection` replaces the handle and the `MethodConvert` helper
 * together, so later calls and tag subscriptions use the new connection.
 */
using Sellelio.DotNetSDK.Common;
using Sellelio.DotNetSDK.Inter;
using Sellelio.DotNetSDK.Model;
using Sellelio.DotNetSDK.Model.Base;
using Sellelio.DotNetSDK.Model.Data;
using Sellelio.DotNetSDK.Util;
using RTDB.Data.Client;
using RTDB.Data.Client.Const;
using RTDB.Data.Client.Delegate;
using RTDB.Data.Client.Struct;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Sellelio.DotNetSDK.Impl
{
    /// <summary>
    /// 基础功能层接口实现
    /// </summary>
    public class BaseImpl :  IBase
    {
        /// <summary>
        /// Size in bytes of each unmanaged buffer that receives a unit, user or instrument string in
        /// the batch calls below.
        /// </summary>
        private const int TAG_TABLE_NAME_LEN = 80;
        /// <summary>
        /// Source of the `Handler` that is passed as the first argument to nearly every native call
        /// here. It is only replaced through `SetConnection`, so any call made after that goes to
        /// the new connection.
        /// </summary>
        private RTDBConnection _connection;
        /// <summary>
        /// Built from the same connection as `_connection`. `SubscribeTags` wraps its
        /// `tagChangeCallback` into the native delegate, so it must be rebuilt whenever the
        /// connection changes.
        /// </summary>
        private MethodConvert _methodConvert;
        /// <summary>
        /// Holds the native callback delegate created in `SubscribeTags` on this object. This keeps
        /// it reachable after the call returns, which native code needs while it may still invoke
        /// the callback.
        /// </summary>
        public Gob_Tags_Change_Delegate _tagChangeCallback;
        /// <summary>
        /// Both fields come from the one connection passed in, so direct calls and the tag-change
        /// callback path share a single handle.
        /// </summary>
        public BaseImpl(RTDBConnection connection)
        {
            this._connection = connection;
            this._methodConvert = new MethodConvert(_connection);
        }
        /// <summary>
        /// 重置连接
        /// </summary>
        /// <param name="connection"></param>
        public void SetConnection(RTDBConnection connection)
        {
            // Order matters here: `_connection` is assigned first because the new `MethodConvert`
            // is constructed from that field. Swapping the two lines would bind the helper to the
            // old connection.
            this._connection = connection;
            this._methodConvert = new MethodConvert(_connection);
        }
        /// <summary>
        /// A zero result passes, and so does the one other code listed here. Any other value is
        /// turned into a message by `RTDBError.GetError` and thrown. This overload frees nothing,
        /// so callers that hold unmanaged buffers use the overloads below.
        /// </summary>
        private void GetErrorMessage(uint _result)
        {
            if (_result != 0 && _result != 4294909959)
            {
                string message = RTDBError.GetError(_result);
                throw new RTDBException(message);
            }
        }
        /// <summary>
        /// Unlike the overload above, only zero passes here. On any other result every pointer in
        /// the array is freed before throwing. On success the buffers stay owned by the caller,
        /// which must free them after reading.
        /// </summary>
        private void GetErrorMessage(uint _result, IntPtr[] intPtrs)
        {
            if (_result != 0)
            {
                ReleaseMemory(intPtrs);
                throw new RTDBException(RTDBError.GetError(_result));
            }
        }
        /// <summary>
        /// Frees each entry with `FreeCoTaskMem`, so the array must only hold pointers from
        /// `AllocCoTaskMem`. Freeing the same array twice, or mixing in `AllocHGlobal` pointers,
        /// would corrupt the unmanaged heap.
        /// </summary>
        private void ReleaseMemory(IntPtr[] intPtrs)
        {
            for (int i = 0; i < intPtrs.Length; i++)
            {
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(intPtrs[i]);
            }
        }
        /// <summary>
        /// Single-buffer form of the overload above: a nonzero result frees that one CoTaskMem
        /// block and then throws. On zero the caller still owns the buffer.
        /// </summary>
        private void GetErrorMessage(uint _result, IntPtr inptr)
        {
            if (_result != 0)
            {
                Marshal.FreeCoTaskMem(inptr);
                throw new RTDBException(RTDBError.GetError(_result));
            }
        }
        /// <summary>
        /// Treats the batch as failed when the count reported back by the native call differs from
        /// the number of buffers handed in. It then frees every buffer and throws a message built
        /// from the whole errors array. Example: 5 ids, count comes back 4, so it throws. If count
        /// comes back 5 it passes, whatever the individual error entries hold.
        /// </summary>
        private void SmallErrorCodeHandle(int count, IntPtr[] intPtrs, uint[] errors)
        {
            if (count != intPtrs.Length)
            {
                ReleaseMemory(intPtrs);
                throw new RTDBException(RTDBError.GetError(errors));
            }
        }
        /// <summary>
        /// Same count check for calls that fill plain value arrays and have no buffers to free.
        /// Here the errors array length stands in for the number of ids requested.
        /// </summary>
        private void SmallErrorCodeHandle(int count, uint[] errors)
        {
            if (count != errors.Length)
            {
                throw new RTDBException(RTDBError.GetError(errors));
            }
        }
        #region 表对象

        /// <summary>
        /// 新建表
        /// </summary>
        /// <param name="tableName">要新建的表名</param>
        /// <param name="desc">描述</param>
        /// <returns>返回新建数据标的ID</returns>
        public int AppendTable(string tableName, string desc)
        {
            // An empty or null name is rejected before any native call, with the fixed error code
            // shown.
            if (string.IsNullOrEmpty(tableName))
            {
                throw new RTDBException(RTDBError.GetError(4294901800));
            }
          
            Sellelio_Table table = new Sellelio_Table()
            {
                name = tableName,
                desc = desc
            };
            // The struct is passed by `ref`, so the native call can write fields back into it. The
            // id returned below is read from it after the call.
            uint _result = BaseFunctions.AppendTable(_connection.Handler, ref table );
            GetErrorMessage(_result);

            return table.id;
        }
        /// <summary>
        /// 获得数据表数量
        /// <returns>返回数据表数量</returns>
        /// </summary>
        public int GetTablesCount()
        {
            // `count` starts at 0 and is filled through `ref`; a failing result throws instead of
            // returning it.
            int count = 0;
            uint _result = BaseFunctions.GetTablesCount(_connection.Handler,ref count );
            GetErrorMessage(_result);
            return count;
        }
 
        /// <summary>
        /// 获取tableId数组
        /// </summary>
        /// <returns>返回tableId数组</returns>
        public int[] GetTablesId()
        {
            // Two round trips: the count is fetched first, then an array of exactly that size is
            // filled. No tables gives `null`, not an empty array.
            int count = GetTablesCount();
            if (count == 0) return null;
            int[] ids=new int[count];
            // `count` goes in by `ref` as the array capacity. The array is returned whole at its
            // original size, so if the server reports fewer tables than first counted, the
            // trailing entries stay 0.
            uint _result = BaseFunctions.GetTables(_connection.Handler,ids,ref count );
            GetErrorMessage(_result);
            return ids;
        }
        /// <summary>
        /// 根据tableID查询其中数据点的数量
        /// <param name="id">要查询的数据表的ID</param>
        /// <returns>返回数据点总数量</returns>
        /// </summary>
        public int  GetTableSizeById(int id)
        {
            // A negative id returns 0 without contacting the server, so callers cannot tell it
            // apart from an empty table.
            if (id < 0) return 0;
            int count  = 0;
            uint _result = BaseFunctions.GetTableSizeById(_connection.Handler,id, ref count);
            GetErrorMessage(_result);
            return count;
        }
        /// <summary>
        /// 根据表名查询其中数据点的数量
        /// <param name="name">数据标名称</param>
        /// <returns>返回数据点总数量</returns>
        /// </summary>
        public int GetTableSizeByName(string name)
        {
            int count = 0;
            // The name is passed through unchecked. An unknown or empty name is left to the native
            // call, whose nonzero result throws.
            uint _result = BaseFunctions.GetTableSizeByName(_connection.Handler, name, ref count);
            GetErrorMessage(_result);
            return count;

        }
        /// <summary>
        /// 根据表ID，获取表的属性(表ID、表名、表类型、表描述)
        /// </summary>
        /// <param name="id">要查询的数据表的ID</param>
        /// <returns>Table对象</returns>
        public Table GetTablePropertyById(int id)
        {
            // Negative ids return `null` rather than throwing. Only the `id` field is set as the
            // lookup key; the native call fills the name, type and description.
            if (id < 0) return null;
            Sellelio_Table table = new Sellelio_Table();
            table.id = id;
            uint _result = BaseFunctions.GetTablePropertyById(_connection.Handler, ref table);
            GetErrorMessage(_result);
              return new Table
            {
                Id = table.id,
                Name = table.name,
                Type = table.type,
                Desc = table.desc
            };
        }
        /// <summary>
        /// 判断表是否存在
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public bool ExistTable(string tableName)
        {
            Sellelio_Table table = new Sellelio_Table();
            table.name = tableName;
            // The result code is not examined. Existence is judged only by whether the lookup left
            // a positive id in the struct, so a failed lookup that leaves id 0 yields `false`
            // instead of an exception.
            uint _result = BaseFunctions.GetTablePropertyByName(_connection.Handler, ref table);
            if (table.id > 0) return true;
            return false;
        }
        /// <summary>
        /// 根据表名，获取表的属性（表ID、表名、表类型、表描述）
        /// </summary>
        /// <param name="name">要查询的数据表的名称</param>
        /// <returns>Table对象</returns>
        public Table GetTablePropertyByName(string name)
        {
            Sellelio_Table table = new Sellelio_Table();
            table.name = name;
            uint _result = BaseFunctions.GetTablePropertyByName(_connection.Handler, ref table);
            // Any nonzero result returns `null` instead of throwing. `GetTableIdByName` relies on
            // this to turn a missing table into its own exception.
            if (_result != 0) return null;
            return new Table()
            {
                Id = table.id,
                Name = table.name,
                Type = table.type,
                Desc = table.desc
            };
        }

        /// <summary>
        /// 插入数据点，如果插入成功，返回的id值大于0，反之失败
        /// </summary>
        /// <param name="fullPoint">数据点</param>
        /// <returns>返回插入数据点的ID,如果插入成功，返回值大于0</returns>
        public int InsertPoint(FullPoint fullPoint)
        {
            // The three parts of the point are converted to their native structs separately. All
            // three are passed by `ref` so the server can fill in fields such as the assigned id.
            Sellelio_Point basePoint = RTDBConvert.ConvertToBasePoint(fullPoint.BasePoint);
            Sellelio_ScanPoint scanPoint = RTDBConvert.ConvertToScanPoint(fullPoint.ScanPoint);
            Sellelio_CalcPoint calcPoint = RTDBConvert.ConvertToCalcPoint(fullPoint.ClacPoint);
            
            uint _result = BaseFunctions.InsertPoint(_connection.Handler,ref basePoint,ref scanPoint,ref calcPoint);
            GetErrorMessage(_result);

            // `basePoint.id` is read after the call, so it carries whatever id the native insert
            // wrote back.
            return basePoint.id;
        }
        /// <summary>
        /// 快速插入一个数据点，该功能不支持重复插入数据。
        /// </summary>
        /// <param name="minPoint">所插入的数据点（id号、标签名称、数据类型、表名称、采集时间）。</param>
        /// <returns></returns>
        public int InsertMinPoint(MinPoint minPoint)
        {
            int pointId = minPoint.PointId;
            // The table is resolved by name first; `GetTableIdByName` throws if it does not exist,
            // so no insert is attempted for an unknown table.
            int tableId = GetTableIdByName(minPoint.TableName);
            // `pointId` is seeded from the model and passed by `ref`, so the value returned is the
            // one the native call leaves in it. `TimePoke` is narrowed to `short` and `Type` to
            // `int` for the native signature.
            uint _result = BaseFunctions.InsertBasePoint(_connection.Handler,minPoint.Tag,(int)minPoint.Type,tableId,(short)minPoint.TimePoke,ref pointId);
            GetErrorMessage(_result);
            return pointId;
        }
        /// <summary>
        /// 插入一个结构化数据点
        /// </summary>
        /// <param name="namedTypePoint"></param>
        /// <returns></returns>
        public int InsertNamedTypePoint(NamedTypePoint namedTypePoint)
        {
            Sellelio_Point basePoint = RTDBConvert.ConvertToBasePoint(namedTypePoint.BasePoint);
            Sellelio_ScanPoint scanPoint = RTDBConvert.ConvertToScanPoint(namedTypePoint.ScanPoint);
            string typeName = namedTypePoint.NamedTypeName;
            // Structured points carry no calculation part. The named type's name is sent instead,
            // and the server is expected to know its layout.
            uint _result =RTDB.Data.Client.BaseFunctions.InsertNamedTypePoint(this._connection.Handler, ref basePoint,
                ref scanPoint, typeName);
            GetErrorMessage(_result);

            return basePoint.id;
        }
        /// <summary>
        /// 创建结构化类型
        /// </summary>
        /// <param name="namedTypeName">结构化类型名称</param>
        /// <param name="fields">结构化类型具体字段</param>
        /// <param name="desc">描述</param>
        /// <returns></returns>
        public bool CreateNamedType(string namedTypeName, NameDataTypeField[] fields, string desc)
        {
            // Invalid input returns `false` rather than throwing. Only a failing native call
            // raises an exception.
            if (string.IsNullOrEmpty(namedTypeName) || fields == null || fields.Length <= 0)
                return false;
           
            // Each SDK field becomes a native field struct with its `DataType` cast to `int`;
            // `Length` is copied as given.
            List<Sellelio_DataTypeField> namedFields = fields.Select(
                item => new Sellelio_DataTypeField { name = item.FieldName, desc = item.Desc, type = (int)item.Type, length = item.Length }).ToList();
            if (namedFields.Count <= 0)
                return false;
            // The count and the field array come from the same list, so they always agree. For
            // example, three fields send 3 and a three-element array.
            uint _result = RTDB.Data.Client.BaseFunctions.CreateNamedType(_connection.Handler, namedTypeName, namedFields.ToArray().Length, namedFields.ToArray(), desc);
            GetErrorMessage(_result);

            return true;
        }
        /// <summary>
        /// 获取结构化类型数量
        /// </summary>
        /// <returns></returns>
        public int GetNamedTypesCount()
        {
            int count = 0;
            // Fills `count` through `ref`; this count sizes the buffers in the two listing methods
            // below.
            uint _result = BaseFunctions.GetNamedTypesCount(_connection.Handler, ref count);
            GetErrorMessage(_result);
            return count;
        }
        /// <summary>
        /// 获取所有结构化类型
        /// </summary>
        /// <returns></returns>
        public string[] GetAllNamedTypes()
        {
            // Two steps: count the types, then allocate one `SELLELIO_TYPE_NAME_SIZE` CoTaskMem
            // buffer per type for the native call to write each name into. Zero types gives
            // `null`.
            int count = GetNamedTypesCount();
            if (count <= 0) return null;
            int[] fcounts = new int[count];
            IntPtr[] names = new IntPtr[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = Marshal.AllocCoTaskMem(Sellelio_SysConst.SELLELIO_TYPE_NAME_SIZE);
            }
            // `count` is passed by `ref`. `fcounts` receives the field count of each type, though
            // only the names are returned by this method.
            uint _result = RTDB.Data.Client.BaseFunctions.GetAllNamedTypes(_connection.Handler, ref count, names, fcounts);
            // On failure all name buffers are freed before the exception propagates.
            GetErrorMessage(_result, names);
            List<string> result = new List<string>();
            // The loop runs over every allocated buffer, not over the count written back, so each
            // buffer is read and freed exactly once on the success path.
            for (int i = 0; i < names.Length; i++)
            {
                result.Add(Marshal.PtrToStringAnsi(names[i]));
                Marshal.FreeCoTaskMem(names[i]);
            }
            return result.ToArray();
        }
        /// <summary>
        /// Same native call as `GetAllNamedTypes`, but each name is paired with its field count
        /// from `fcounts` at the same index. `GetNamedType` uses this to size its field arrays.
        /// </summary>
        public List<NamedTypeNameToFieldsCountBase> GetAllNamedTypesAndFieldsCount()
        {
            int count = GetNamedTypesCount();
            if (count <= 0) return null;
            int[] fcounts = new int[count];
            IntPtr[] names = new IntPtr[count];
            for (int i = 0; i < count; i++)
            {
                names[i] = Marshal.AllocCoTaskMem(Sellelio_SysConst.SELLELIO_TYPE_NAME_SIZE);
            }
            uint _result = RTDB.Data.Client.BaseFunctions.GetAllNamedTypes(_connection.Handler, ref count, names, fcounts);
            GetErrorMessage(_result, names);
            List<NamedTypeNameToFieldsCountBase> result = new List<NamedTypeNameToFieldsCountBase>();
            for (int i = 0; i < names.Length; i++)
            {
                result.Add(new NamedTypeNameToFieldsCountBase { Name = Marshal.PtrToStringAnsi(names[i]), Count = fcounts[i] });
                Marshal.FreeCoTaskMem(names[i]);
            }
            return result;
        }
        /// <summary>
        /// The native `GetNamedType` needs arrays already sized to the type's field count. So this
        /// method first lists every type with its field count, finds the requested one, and only
        /// then allocates and queries.
        /// </summary>
        public NamedType GetNamedType(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            //获取所有结构化类型
            List<NamedTypeNameToFieldsCountBase> names = GetAllNamedTypesAndFieldsCount();
            if (names == null || names.Count <= 0)
                return null;
            //获取具体结构化类型的字段数
            int fcount = 0;
            // Names match case-insensitively. There is no `break`, so if several entries match,
            // the last one's field count is used.
            foreach (NamedTypeNameToFieldsCountBase item in names )
            {
                if(string.Compare(name,item.Name ,StringComparison.OrdinalIgnoreCase)==0)
                {
                    fcount = item.Count;
                }
            }
            // An unknown name leaves `fcount` at 0 and returns `null`, as does a type that reports
            // no fields.
            if (fcount <= 0) return null;
            int[] typeSizes = new int[fcount];
            // Capacity `SELLELIO_DESC_SIZE` gives the native call room to write the type's
            // description into this builder.
            StringBuilder typeDesc = new StringBuilder(Sellelio_SysConst.SELLELIO_DESC_SIZE);
            Sellelio_DataTypeField[] fields = new Sellelio_DataTypeField[fcount];
            // Fcount is passed by reference, and typeDesc receives the type's description.
            uint _result = RTDB.Data.Client.BaseFunctions.GetNamedType(_connection.Handler, name, ref fcount, fields, typeSizes, typeDesc);
            GetErrorMessage(_result);
            //转换成c#通用的结构化类型结构
            List<NameDataTypeField> fieldResults = fields.Select(item => new NameDataTypeField()
            {
                FieldName = item.name,
                Length = item.length,
                Desc = item.desc,
                Type = (DataType)item.type
            }).ToList();
            if (fieldResults.Count <= 0) return null;
            // `Name` is the caller's string, not one read from the server, so it keeps the
            // caller's casing even when the match was case-insensitive.
            return new NamedType()
            {
                Name = name,
                TypeFields = fieldResults,
                Desc = typeDesc.ToString()
            };
        }
        public bool RemoveNamedType(string name)
        {
            // An empty name returns `false` without a native call. Otherwise the result is `true`
            // or an exception, never `false`.
            if (string.IsNullOrEmpty(name))
                return false;
            uint _result =RTDB.Data.Client.BaseFunctions.RemoveNamedType(_connection.Handler, name, 0);
            GetErrorMessage(_result);
            return true;
        }
        /// <summary>
        /// Public entry for live types; it shares the private worker with the recycled variant
        /// below.
        /// </summary>
        public List<NamedTypeNameToFieldsCount> GetNamedTypeNamesProperty(int[] ids)
        {
            return GetNamedTypeNamesProperty(ids, false);
        }
        /// <summary>
        /// Same as above, but the `true` flag routes the call to the recycle bin's native function.
        /// </summary>
        public List<NamedTypeNameToFieldsCount> GetRecycledNamedTypeNamesProperty(int[] ids)
        {
            return GetNamedTypeNamesProperty(ids, true);
        }
        /// <summary>
        /// Resolves type ids to names and field counts in one batch, with one
        /// `SELLELIO_TYPE_NAME_SIZE` buffer per id and a per-id errors array.
        /// </summary>
        private List<NamedTypeNameToFieldsCount> GetNamedTypeNamesProperty(int[] ids, bool isGetFromRecycle)
        {
            if (ids == null || ids.Length <= 0)
                return null;
            int count = ids.Length;
            IntPtr[] names = new IntPtr[count];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = Marshal.AllocCoTaskMem(Sellelio_SysConst.SELLELIO_TYPE_NAME_SIZE);
            }
            int[] fcounts = new int[count];
            uint[] errors = new uint[count];
            uint _result;
            // Only the native function differs between the live and recycled lookups; buffers,
            // arrays and post-processing are shared.
            if (isGetFromRecycle)
                _result = RTDB.Data.Client.BaseFunctions.GetRecycledNamedTypeNamesProperty(_connection.Handler, ref count, ids, names, fcounts, errors);
            else
                _result = RTDB.Data.Client.BaseFunctions.GetNamedTypeNamesProperty(_connection.Handler,ref count, ids, names, fcounts, errors);
            // A failure of the whole call frees every name buffer before throwing.
            GetErrorMessage(_result, names);
            List<NamedTypeNameToFieldsCount> results = new List<NamedTypeNameToFieldsCount>();
            // Ids whose own error is nonzero are skipped but still have their buffer freed, so the
            // result can be shorter than `ids`. Example: ids {3,7,9} with errors {0,E,0} give two
            // entries, for 3 and 9.
            for (int i = 0; i < ids.Length; i++)
            {
                if (errors[i] != 0)
                {
                    Marshal.FreeCoTaskMem(names[i]);
                    continue;
                }
                results.Add(new NamedTypeNameToFieldsCount
                {
                    ID = ids[i],
                    Count = fcounts[i],
                    Name = Marshal.PtrToStringAnsi(names[i])
                });
                Marshal.FreeCoTaskMem(names[i]);
            }
            return results;
        }
        public int GetNamedTypePointsCount(string name)
        {
            // An empty name returns 0 without asking the server.
            if (string.IsNullOrEmpty(name))
                return 0;
            int count = 0;
            uint _result = RTDB.Data.Client.BaseFunctions.GetNamedTypePointsCount(_connection.Handler, name,ref count );
            GetErrorMessage(_result);
            return count;
        }
        public int GetBaseTypePointsCount(DataType type)
        {
            int count = 0;
            // The `DataType` enum value is sent as its integer.
            uint _result = RTDB.Data.Client.BaseFunctions.GetBaseTypePointsCount(_connection.Handler, (int)type, ref count);
            GetErrorMessage(_result);
            return count;
        }
        /// <summary>
        /// Needs the current definition to know the field count and to supply defaults for anything
        /// left unchanged, so `GetNamedType` runs first. An unknown type returns `false`.
        /// </summary>
        public bool ModifyNamedType(string namedTypeName, string modifyNamedTypeName, string modifyNamedTypeDesc, string[] modifyFieldName, string[] modifyFieldDesc)
        {
            if (string.IsNullOrEmpty(namedTypeName))
                return false;
            NamedType namedType = GetNamedType(namedTypeName);
            if (namedType == null || namedType.TypeFields == null || namedType.TypeFields.Count <= 0)
                return false;
            int count = namedType.TypeFields.Count;
            string newName = string.Empty;
            string newDesc = string.Empty;
            string[] fieldNames = null;
            string[] fieldDescs = null;
            // An empty or null new name or description is sent as `string.Empty` rather than
            // `null`.
            if (!string.IsNullOrEmpty(modifyNamedTypeName))
            {
                newName = modifyNamedTypeName;
            }
            if (!string.IsNullOrEmpty(modifyNamedTypeDesc))
            {
                newDesc = modifyNamedTypeDesc;
            }
            // A non-empty caller array is passed through unchanged. The count sent below is still
            // the existing field count, taken from the server's definition.
            if (modifyFieldName != null && modifyFieldName.Length > 0)
            {
                fieldNames = modifyFieldName;
            }
            else
            {
                // With no new field names given, the current names are copied in order, so the
                // native call receives a full array that keeps every field's name.
                fieldNames = new string[count];
                for (int i = 0; i < namedType.TypeFields.Count; i++)
                {
                   fieldNames[i] = namedType.TypeFields[i].FieldName;
                }
            }
            if (modifyFieldDesc != null && modifyFieldDesc.Length > 0)
            {
                fieldDescs = modifyFieldDesc;
            }
            else
            {
                // Same fallback for field descriptions: current descriptions fill the array when
                // none are supplied.
                fieldDescs = new string[count];
                for (int i = 0; i < namedType.TypeFields.Count; i++)
                {
                    fieldDescs[i] = namedType.TypeFields[i].Desc;
                }
            }
            // `count` is the number of fields read back from the server, so the native call reads
            // that many entries from each array.
            uint _result = RTDB.Data.Client.BaseFunctions.ModifyNamedType(_connection.Handler, namedTypeName, newName, newDesc, fieldNames, fieldDescs, count);
            GetErrorMessage(_result);
            return true;
        }

      
        #endregion

        #region 数据标对象

        /// <summary>
        /// 通过数据标名称获取数据标NameId
        /// </summary>
        /// <param name="tableName">数据标名称</param>
        /// <returns>返回数据标的NameId</returns>
        private int GetTableIdByName(string tableName)
        {
            // `GetTablePropertyByName` returns `null` on a failed lookup instead of throwing. This
            // method turns that `null`, or a non-positive id, into an exception.
            Table basetable = this.GetTablePropertyByName(tableName);
            if (basetable == null || (basetable != null && basetable.Id <= 0))
            {
                throw new RTDBException("表名为空或者表名不存在");
            }
            return basetable.Id;
        }
     
        /// <summary>
        /// 根据数据点ID移走数据点
        /// </summary>
        /// <param name="id">要移走的数据点ID</param>
        /// <returns>true:移除成功，false:移除失败</returns>
        public bool RemovePointById(int id)
        {
            // A negative id returns `false` without a native call. Any other failure throws, so
            // `false` means only a negative id.
            if (id < 0) return false;
            uint _result = RTDB.Data.Client.BaseFunctions.RemovePointById(this._connection.Handler, id);
            GetErrorMessage(_result);
            return true;
        }
        /// <summary>
        /// 根据数据点Tag 移走数据点
        /// </summary>
        /// <param name="name">要移走的数据点Tag</param>
        /// <returns>true:移除成功，false:移除失败</returns>
        public bool RemovePointByName(string name)
        {
            // The name is passed through unchecked; a failing native result throws.
            uint _result = BaseFunctions.RemovePointByName(this._connection.Handler, name);
            GetErrorMessage(_result);
            return true;
        }
        /// <summary>
        /// Looks up full point properties in chunks of at most 10000 ids per native call and
        /// concatenates the results. Null or empty input gives an empty list, not `null`.
        /// </summary>
        public List<FullPoint> GetPointsProperty(int[] ids)
        {
            List<FullPoint> points = new List<FullPoint>();
            if (ids == null || ids.Length == 0) return points;
            int count = ids.Length;
            int max = 10000;
            List<int> lengths = new List<int>();
            // `frequency` counts the full chunks. Example: 25000 ids give `frequency` 2 and
            // lengths [10000, 10000]; the remainder check below adds 5000.
            int frequency = ids.Length / max;
            for (int i = 0; i < frequency; i++)
            {
                lengths.Add(max);
            }
            // A remainder adds one shorter last chunk. An exact multiple, such as 20000 ids, adds
            // nothing.
            if (ids.Length % max > 0)
            {
                frequency += 1;
                lengths.Add(ids.Length % max);
            }
            for (int i = 0; i < lengths.Count; i++)
            {
                int length = lengths[i];
                // Each chunk starts at `i * max` in the input. Every chunk before the last is
                // full, so this offset lines up with the copied slice.
                int localindex = i * max;
                int[] localid = new int[length];
                Array.Copy(ids, localindex, localid, 0, length);
                Sellelio_Point[] localpoints = new Sellelio_Point[length];
                Sellelio_ScanPoint[] localscanpoints = new Sellelio_ScanPoint[length];
                Sellelio_CalcPoint[] localcalcpoints = new Sellelio_CalcPoint[length];
                uint[] localerrors = new uint[length];
                for (int j = 0; j < localid.Length; j++)
                {
                    // An id of 0 is left as a default struct rather than stamped with an id; its
                    // slot is still sent to the native call.
                    if (localid[j] == 0) continue;
                    int id = localid[j];
                    // The same id goes into all three structs because the native call looks up the
                    // base, scan and calculation parts of each point by id.
                    localpoints[j].id = id;
                    localscanpoints[j].id = id;
                    localcalcpoints[j].id = id;
                }
                uint _result = RTDB.Data.Client.BaseFunctions.GetPointsProperty(_connection.Handler, length, localpoints, localscanpoints, localcalcpoints,
                    localerrors);
                // A failing chunk throws, and points already gathered from earlier chunks are
                // discarded with it.
                GetErrorMessage(_result);
                for (int j = 0; j < localpoints.Length; j++)
                {
                    // Entries with a per-id error are skipped, so the result can be shorter than
                    // `ids` and its positions need not match the input.
                    if (localerrors[j] != 0) continue;
                    FullPoint p = new FullPoint();
                    p.BasePoint = RTDBConvert.ConvertToBasePoint(localpoints[j]);
                    p.ScanPoint = RTDBConvert.ConvertToScanPoint(localscanpoints[j]);
                    p.ClacPoint = RTDBConvert.ConvertToCalcPoint(localcalcpoints[j]);
                    points.Add(p);
                }
            }
            return points;
        }
        /// <summary>
        /// Resolves qualified tag strings to point ids and types in one native `FindPoints` call.
        /// Null or empty input returns `null`.
        /// </summary>
        public Entity<MinPoint> GetMinPointProperty(string[] tableTags)
        {
            if(tableTags==null||tableTags.Length==0)
            {
                return null;
            }
            int count = tableTags.Length;
            // The original length is kept because `count` goes in by `ref` and may come back
            // changed.
            int requestedCount = count;
            int[] ids = new int[count];
            int[] types = new int[count];
            int[] classofs = new int[count];
            short[] useMs = new short[count];
            IntPtr[] tags = new IntPtr[count];
            for (int i = 0; i < count; i++)
            {
                // Each input string is copied into its own HGlobal ANSI buffer. These are freed
                // with `FreeHGlobal`, not `FreeCoTaskMem`.
                tags[i] = Marshal.StringToHGlobalAnsi(tableTags[i]);
            }
            uint _result = RTDB.Data.Client.BaseFunctions.FindPoints(_connection.Handler, ref count, tags, ids, types, classofs, useMs);
            // On a failing result every input buffer is freed before throwing, since
            // `GetErrorMessage` only frees CoTaskMem arrays.
            if (_result != 0)
            {
                for (int j = 0; j < tags.Length; j++)
                {
                    Marshal.FreeHGlobal(tags[j]);
                }
                throw new RTDBException(RTDBError.GetError(_result));
            }
            Entity<MinPoint> minPoints = new Entity<MinPoint>();
            // Iterates over the original input length, since count may have been changed by the
            // call.
            for (int j = 0; j < requestedCount; j++)
            {
                // Each buffer is read back into a string and freed before the id check, so skipped
                // entries are freed too.
                string data = Marshal.PtrToStringAnsi(tags[j]);
                Marshal.FreeHGlobal(tags[j]);
                // The string is split at '.'; the first part is taken as the table name and the
                // second as the tag. Example: "plant.temp1" gives table "plant" and tag "temp1".
                String[] value = data.Split(new char[] { '.' });
                // An id of 0 means no point was returned for that string, so it is left out of
                // `Data`.
                if (ids[j] == 0) continue;
                MinPoint p = new MinPoint();
                p.PointId = ids[j];
                p.TableName = value[0];
                p.Tag = value[1];
                p.Type = (DataType)types[j];
                minPoints.Data.Add(p);
            }
            // `Count` is the value the native call left in `count`, which can differ from the
            // number of entries in `Data`.
            minPoints.Count = count;
           return minPoints;
        }
        /// <summary>
        /// Returns the ids of points matching the condition's fields, in the requested sort order,
        /// up to `count` results. A null condition or non-positive count returns `null`.
        /// </summary>
        public int[] Search(SearchCondition condition, int count, DataSort sort)
        {
            if (condition == null || count <= 0)
            {
                return null;
            }
            else
            {

                // The condition object is passed to `SearchConditionConvert.InitProperties` before
                // its properties are read for the call.
                Util.SearchConditionConvert<SearchCondition>.InitProperties(condition);

                int[] ids = new int[count];
                // `ids` has room for `count` entries. `count` is passed by `ref` and comes back as
                // the number actually found.
                uint _result = RTDB.Data.Client.BaseFunctions.Search(this._connection.Handler, condition.Tag, condition.Table, condition.Source, condition.Unit, condition.Desc, condition.Instrument, (int)sort, ids, ref count);
                if (_result != 0)
                {
                    throw new RTDBException(RTDBError.GetError(_result));
                }
                // Only the first `count` entries are copied out. Example: a capacity of 100 with 7
                // matches returns a 7-element array.
                int[] found = new int[count];
                Array.Copy(ids, found, count);

                return found;
            }
        }
        /// <summary>
        /// Extended search that adds value type, point type, time accuracy and a mask-based
        /// condition to the text filters. Enum values are sent as integers.
        /// </summary>
        public int[] Search(SearchConditionTotal condition, int count, DataSort sort)
        {

            if (condition == null || count <= 0)
            {
                return null;
            }

            Util.SearchConditionConvert<SearchConditionTotal>.InitProperties(condition);

            int[] ids = new int[count];
            uint _result = BaseFunctions.SearchEx(_connection.Handler, condition.Tag,
                condition.Table, condition.Source, condition.Unit, condition.Desc, condition.Instrument, 
                condition.ValueTypeString, (int)condition.PointType, condition.TimeAccuracy, (int)condition.SearchCondition,
                condition.SearchMaskValue, (int)sort, ids, ref count);
            GetErrorMessage(_result);

            // As in the simpler overload, the array is trimmed to the number of matches written
            // back into `count`.
            int[] found = new int[count];
            Array.Copy(ids, found, count);

            return found;
        }
        /// <summary>
        /// Counts matches for the extended condition without returning ids. A null condition
        /// returns 0 without a native call.
        /// </summary>
        public int SearchPointsCount(SearchConditionTotal condition)
        {
            if (condition == null)
            {
                return 0;
            }
            Util.SearchConditionConvert<SearchConditionTotal>.InitProperties(condition);
            int count = 0;
            uint _result=RTDB.Data.Client.BaseFunctions.SearchPointsCount(_connection.Handler, condition.Tag, condition.Table,
                condition.Source, condition.Unit, condition.Desc, condition.Instrument, condition.ValueTypeString, (int)condition.PointType,
                condition.TimeAccuracy, (int)condition.SearchCondition, condition.SearchMaskValue, ref count);
            GetErrorMessage(_result);
            return count;
        }
        /// <summary>
        /// Paged search: `start` is handed to the native call as the position to begin from, and at
        /// most `count` ids come back. Unlike `Search`, a null condition is not checked here.
        /// </summary>
        public Entity<int> SearchInBatches(int start, SearchCondition condition, int count, DataSort sort)
        {
            if (count <= 0)
            {
                return null;
            }
            int[] ids = new int[count];
            Util.SearchConditionConvert<SearchCondition>.InitProperties(condition);
            uint _result = RTDB.Data.Client.BaseFunctions.SearchInBatches(_connection.Handler, start, condition.Tag,
                condition.Table, condition.Source, condition.Unit, condition.Desc, condition.Instrument,
                (int)sort, ids, ref count);
            GetErrorMessage(_result);
            Entity<int> batch = new Entity<int>();
            // Only the first `count` ids, as written back by the native call, are added; `Count`
            // records that same number.
            for (int i = 0; i < count; i++)
            {
                batch.Data.Add(ids[i]);
            }
            batch.Count = count;
            return batch;
        }
        public bool RemoveTableById(int id)
        {
            // A negative id returns `false`; a failing removal throws through the inline check
            // rather than through `GetErrorMessage`.
            if (id < 0) return false;
            uint _result = RTDB.Data.Client.BaseFunctions.RemoveTableById(this._connection.Handler, id);
            if (_result != 0)
            {
                throw new RTDBException(RTDBError.GetError(_result));
            }
            return true;
        }
        public bool RemoveTableByName(string tableName)
        {
            // Same pattern by name; the name is not validated locally.
            uint _result = RTDB.Data.Client.BaseFunctions.RemoveTableByName(this._connection.Handler, tableName);
            if (_result != 0)
            {
                throw new RTDBException(RTDBError.GetError(_result));
            }
            return true;
        }
        /// <summary>
        /// Sends all three parts of the point. The result is always `true` unless the native call
        /// fails, in which case it throws.
        /// </summary>
        public bool UpdatePointProperty(FullPoint fullPoint)
        {
            Sellelio_Point basePoint = RTDBConvert.ConvertToBasePoint(fullPoint.BasePoint);
            Sellelio_ScanPoint scanPoint = RTDBConvert.ConvertToScanPoint(fullPoint.ScanPoint);
            Sellelio_CalcPoint calcPoint = RTDBConvert.ConvertToCalcPoint(fullPoint.ClacPoint);
            uint _result = RTDB.Data.Client.BaseFunctions.UpdatePointProperty(_connection.Handler,ref basePoint,ref scanPoint,ref calcPoint);
            GetErrorMessage(_result);
            return true;
        }
        /// <summary>
        /// Same resolution as `GetMinPointProperty`, but it returns a plain list of found points
        /// with no reported count.
        /// </summary>
        public List<MinPoint> FindPoints(string[] tableTags)
        {
            if (tableTags == null || tableTags.Length <= 0) return null;
            int count = tableTags.Length;
            int[] ids = new int[count];
            int[] types = new int[count];
            int[] classofs = new int[count];
            short[] useMs = new short[count];
            IntPtr[] tags = new IntPtr[count];
            for (int i = 0; i < count; i++)
            {
                tags[i] = Marshal.StringToHGlobalAnsi(tableTags[i]);
            }
            uint _result = RTDB.Data.Client.BaseFunctions.FindPoints(_connection.Handler, ref count, tags, ids, types, classofs, useMs);
            if (_result != 0)
            {
                // On a failing result every HGlobal input buffer is freed before throwing.
                for (int j = 0; j < tags.Length; j++)
                {
                    Marshal.FreeHGlobal(tags[j]);
                }
                throw new RTDBException(RTDBError.GetError(_result));
            }
            GetErrorMessage(_result);
            int[] pointIds = new int[count];
            Array.Copy(ids, pointIds, count);
            List<MinPoint> minPoints = new List<MinPoint>();
            // Loops over the original length so every input buffer is read and freed once,
            // whatever value came back in `count`.
            for (int j = 0; j < ids.Length; j++)
            {
                string data = Marshal.PtrToStringAnsi(tags[j]);
                Marshal.FreeHGlobal(tags[j]);
                // As above, the string is split at '.' into table name and tag; ids of 0 are
                // skipped after their buffer is freed.
                String[] value = data.Split(new char[] { '.' });
                if (ids[j] == 0) continue;
                MinPoint p = new MinPoint();
                p.PointId = ids[j];
                p.TableName = value[0];
                p.Tag = value[1];
                p.Type = (DataType)types[j];
                minPoints.Add(p);
            }
            return minPoints;
        }
        public void SortPoints(int[] ids, TagFieldIndex index, TagSortFlag flag)
        {
            // Null or empty input throws rather than returning, unlike most methods here.
            if (ids == null || ids.Length <= 0)
            {
                throw new RTDBException(RTDBError.GetError(4294901800));
            }
            int count = ids.Length;
            // The field index and sort flag enums are cast to the native `int` and `uint`
            // parameter types.
            uint _result = RTDB.Data.Client.BaseFunctions.SortPoints(this._connection.Handler, count, ids, (int)index, (uint)flag);
            GetErrorMessage(_result);
        }
        public bool UpdateTableName(int tableId, string tableName)
        {
            // A negative table id returns `false`, while `UpdateTableDescById` below throws for
            // the same input.
            if (tableId < 0) return false;
            uint _result = RTDB.Data.Client.BaseFunctions.UpdateTableName(this._connection.Handler, tableId,tableName );
            GetErrorMessage(_result);
            return true;
        }
        public bool UpdateTableDescById(int tableId, string desc)
        {
            // A negative id throws with the same fixed error code used for empty names and ids
            // elsewhere in this class.
            if (tableId < 0) throw new RTDBException(RTDBError.GetError(4294901800));
            uint _result = RTDB.Data.Client.BaseFunctions.UpdateTableDescById(this._connection.Handler, tableId, desc);
            GetErrorMessage(_result);
            return true;
        }
        public bool UpdateTableDescByName(string tableName, string desc)
        {
            // The name and description are passed through unchecked.
            uint _result = RTDB.Data.Client.BaseFunctions.UpdateTableDescByName(this._connection.Handler, tableName, desc);
            GetErrorMessage(_result);
            return true;
        }
        public bool RecoverPoint(int tableId, int pointId)
        {
            // A negative table or point id throws before any native call.
            if (tableId < 0 || pointId < 0) throw new RTDBException(RTDBError.GetError(4294901800));
            uint _result = RTDB.Data.Client.BaseFunctions.RecoverPoint(this._connection.Handler, tableId, pointId);
            GetErrorMessage(_result);
            return true;

        }
        public bool PurgePoint(int pointId)
        {
            // A negative id throws; otherwise the native call decides, and a nonzero result
            // throws.
            if (pointId < 0)
            {
                throw new RTDBException(RTDBError.GetError(4294901800));
            }
            uint _result = RTDB.Data.Client.BaseFunctions.PurgePoint(this._connection.Handler, pointId);
            GetErrorMessage(_result);
            return true;
        }
        public int GetRecycledPointsCount()
        {
            int count = 0;
            // Fills `count` through `ref`. A caller can pass this number on as the capacity for
            // `GetRecycledPoints`.
            uint _result = RTDB.Data.Client.BaseFunctions.GetRecycledPointsCount(this._connection.Handler, ref count);
            GetErrorMessage(_result);
            return count;
        }
        public Entity<int> GetRecycledPoints(int count)
        {
            // `count` is the capacity to request; the native call writes back how many ids it
            // filled, and only those are copied.
            if (count <= 0) return null;
            int[] ids = new int[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetRecycledPoints(this._connection.Handler, ids, ref count);
            GetErrorMessage(_result);
            Entity<int> points = new Entity<int>();
            for (int j = 0; j < count; j++)
            {
                points.Data.Add(ids[j]);
            }
            points.Count=count;
            return points;
        }
        /// <summary>
        /// Only the count entries returned are copied, and Count reflects that number.
        /// </summary>
        public Entity<int> SearchRecycledPoints(SearchCondition condition, DataSort sort, int count)
        {
            if (count <= 0) return null;
            // The condition is initialised the same way as in `Search` before its fields are sent
            // to the recycled-point search.
            Util.SearchConditionConvert<SearchCondition>.InitProperties(condition);
            int[] ids = new int[count];
            uint _result = RTDB.Data.Client.BaseFunctions.SearchRecycledPoints(this._connection.Handler, condition.Tag, condition.Table,
                condition.Source, condition.Unit, condition.Desc, condition.Instrument, (int)sort, ids, ref count);
            GetErrorMessage(_result);
            Entity<int> points = new Entity<int>();
            for (int j = 0; j < count; j++)
            {
                points.Data.Add(ids[j]);
            }
            points.Count = count;
            return points;
        }
        public Entity<int> SearchRecycledPointsInBatches(int start, SearchCondition condition, DataSort sort, int count)
        {
            // Paged form of the recycled search: `start` is forwarded, and `Count` reports how
            // many ids came back.
            if (count <= 0) return null;
            Util.SearchConditionConvert<SearchCondition>.InitProperties(condition);
            int[] ids = new int[count];
            uint _result = RTDB.Data.Client.BaseFunctions.SearchRecycledPointsInBatches(this._connection.Handler, start,
                condition.Tag, condition.Table,
                condition.Source, condition.Unit, condition.Desc, condition.Instrument, (int)sort, ids, ref count);
            GetErrorMessage(_result);
            Entity<int> points = new Entity<int>();
            for (int j = 0; j < count; j++)
            {
                points.Data.Add(ids[j]);
            }
            points.Count = count;
            return points;
        }
        public FullPoint GetRecycledPointProperty(int id)
        {
            // The id is stamped into all three structs as the lookup key, and the native call
            // fills the rest of each.
            if (id < 0) return null;
            Sellelio_Point basePoint = new Sellelio_Point();
            basePoint.id = id;
            Sellelio_ScanPoint scanPoint = new Sellelio_ScanPoint();
            scanPoint.id = id;
            Sellelio_CalcPoint calcPoint = new Sellelio_CalcPoint();
            calcPoint.id = id;
            uint _result = RTDB.Data.Client.BaseFunctions.GetRecycledPointProperty(this._connection.Handler, ref basePoint, ref scanPoint, ref calcPoint);
            GetErrorMessage(_result);
            return new FullPoint()
            {
                BasePoint = RTDBConvert.ConvertToBasePoint(basePoint),
                ScanPoint = RTDBConvert.ConvertToScanPoint(scanPoint),
                ClacPoint = RTDBConvert.ConvertToCalcPoint(calcPoint)
            };
        }
        public bool ClearRecycler()
        {
            // Empties the recycle bin; the result is `true` or an exception.
            uint _result = RTDB.Data.Client.BaseFunctions.ClearRecycler(this._connection.Handler);
            GetErrorMessage(_result);
            return true;
        }
        /// <summary>
        /// Each call replaces the callback stored on the connection and creates a new native
        /// delegate bound to `MethodConvert.tagChangeCallback`. The delegate is kept in
        /// `_tagChangeCallback` before it is handed to the server.
        /// </summary>
        public void SubscribeTags(TagsChangeDelegate callBack)
        {
            this._connection.TagsChangeDelegate = callBack;
            this._tagChangeCallback = new Gob_Tags_Change_Delegate(_methodConvert.tagChangeCallback);
            uint _result = RTDB.Data.Client.BaseFunctions.SubscribeTags(this._connection.Handler, _tagChangeCallback);
            GetErrorMessage(_result);
        }
        public bool CancelSubscribeTags(int handler)
        {
            // Uses the handle passed in by the caller, not `_connection.Handler`.
            uint _result = BaseFunctions.CancelSubscribeTags(handler);
            GetErrorMessage(_result);
            return true;
        }
        #endregion

        #region 信息查询
        /// <summary>
        /// Returns an entry for every requested id, each with its own error code. Unlike the
        /// property getters below, a short count does not throw here.
        /// </summary>
        public List<PropertyValueType> GetTypesProperties(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            int[] valueTypes = new int[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetTypesProperties(_connection.Handler,
                ref count, ids, valueTypes, errors);
            if (_result != 0)
            {
                GetErrorMessage(_result);
            }
            List<PropertyValueType> result = new List<PropertyValueType>();
            for (int i = 0; i < ids.Length; i++)
            {
                PropertyValueType data = new PropertyValueType
                {
                    ID = ids[i],
                    Type = (DataType)valueTypes[i],
                    Error = errors[i]
                };
                result.Add(data);
            }
            return result;
        }
        /// <summary>
        /// Same native call as above, but only the types are kept. Entries with an error keep
        /// whatever type value the array holds.
        /// </summary>
        public List<DataType> GetPointValueTypes(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            int[] valueTypes = new int[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetTypesProperties(_connection.Handler,
                ref count, ids, valueTypes, errors);
            if (_result != 0)
            {
                GetErrorMessage(_result);
            }
            List<DataType> result = new List<DataType>();
            for (int i = 0; i < ids.Length; i++)
            {
                result.Add((DataType)valueTypes[i]);
            }
            return result;
        }
        /// <summary>
        /// Plain tag names for the ids, with per-id errors; it shares its worker with the
        /// table-qualified variant.
        /// </summary>
        public List<PropertyPointTableTag> GetTagNamesProperties(int[] ids)
        {
            return GetTagPropertiesByIds(ids, false);
        }

        /// <summary>
        /// Plain tag names as strings; a short count throws instead of returning partial results.
        /// </summary>
        public string[] GetTagNames(int[] ids)
        {
            return GetTagNamesByIds(ids, false);
        }
        /// <summary>
        /// Table-qualified names, so the worker allocates buffers twice the tag size.
        /// </summary>
        public List<PropertyPointTableTag> GetTableTagNamesProperties(int[] ids)
        {
            return GetTagPropertiesByIds(ids, true);
        }
        /// <summary>
        /// Table-qualified names as strings.
        /// </summary>
        public string[] GetTableTagNames(int[] ids)
        {
            return GetTagNamesByIds(ids, true);
        }
        private List<PropertyPointTableTag> GetTagPropertiesByIds(int[] ids, bool isTableTagName)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            // The original length is kept because the native call may change `count` through
            // `ref`; the read-back loop below uses `length`.
            int length = count;
            IntPtr[] names = new IntPtr[count];
            uint[] errors = new uint[count];
            for (int i = 0; i < count; i++)
            {
                // One ANSI buffer per id for the returned name, of two tag sizes for "table.tag".
                names[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * (isTableTagName ? 2 : 1) * Sellelio_SysConst.SELLELIO_TAG_SIZE);
            }
            uint _result = 0;
            if (isTableTagName)
                _result = RTDB.Data.Client.BaseFunctions.GetTableTagNamesProperties(this._connection.Handler,
                ref count, ids, names, errors);
            else
                _result = RTDB.Data.Client.BaseFunctions.GetTagNamesProperties(this._connection.Handler,
                    ref count, ids, names, errors);

            // Buffers are freed before throwing. On success each is freed once it is read.
            if (_result != 0)
            {
                for (int i = 0; i < names.Length; i++)
                {
                    Marshal.FreeCoTaskMem(names[i]);
                }
                throw new RTDBException(RTDBError.GetError(_result));
            }
            List<PropertyPointTableTag> data = new List<PropertyPointTableTag>();
            // Reads and frees all original buffers. Entries whose id failed are still included,
            // with their error code set.
            for (int j = 0; j < length; j++)
            {
                PropertyPointTableTag d = new PropertyPointTableTag();
                string name = Marshal.PtrToStringAnsi(names[j]);
                Marshal.FreeCoTaskMem(names[j]);
                if (isTableTagName)
                    d.TableTagName = name;
                else
                    d.TagName = name;
                d.ID = ids[j];
                d.Error = errors[j];
                data.Add(d);
            }
            return data;
        }
        /// <summary>
        /// Any shortfall in the returned count throws through SmallErrorCodeHandle. Otherwise
        /// every buffer is converted to a string in id order.
        /// </summary>
        private string[] GetTagNamesByIds(int[] ids, bool isTableTagName)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            IntPtr[] tags = new IntPtr[count];
            uint[] errors = new uint[count];
            for (int i = 0; i < count; i++)
            {
                // Example: with table-qualified names each buffer is 2 × `SELLELIO_TAG_SIZE`
                // bytes, since `Marshal.SizeOf(byte)` is 1.
                tags[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * (isTableTagName ? 2 : 1) * Sellelio_SysConst.SELLELIO_TAG_SIZE);
            }
            uint _result;
            if (isTableTagName)
                _result = RTDB.Data.Client.BaseFunctions.GetTableTagNamesProperties(_connection.Handler, ref count,
                    ids, tags, errors);
            else
                _result = RTDB.Data.Client.BaseFunctions.GetTagNamesProperties(_connection.Handler, ref count, ids,
                    tags, errors);
            // A failure of the whole call frees the buffers; a short count is caught next, which
            // frees them as well.
            GetErrorMessage(_result, tags);
            SmallErrorCodeHandle(count, tags, errors);
            List<string> data = tags.Select(
                item => Marshal.PtrToStringAnsi(item)).ToList();
            // Every pointer is converted first and then all are freed together, so none is read
            // after being freed.
            ReleaseMemory(tags);
            return data.ToArray();
        }
        /// <summary>
        /// Reads one of five location fields for each id, choosing the native function from the
        /// enum value.
        /// </summary>
        public List<PropertyLocations> GetLocationsProperties(int[] ids, LocationValue location)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            int[] loc = new int[count];
            uint[] errors = new uint[count];
            uint _result = 0;
            switch (location)
            {
                case LocationValue.LocationFirst:
                    _result = RTDB.Data.Client.BaseFunctions.GetLocation1Properties(_connection.Handler, ref count, ids, loc,
                        errors);
                    break;
                case LocationValue.LocationSecond:
                    _result = RTDB.Data.Client.BaseFunctions.GetLocation2Properties(_connection.Handler, ref count, ids, loc,
                        errors);
                    break;
                case LocationValue.LocationThird:
                    _result = RTDB.Data.Client.BaseFunctions.GetLocation3Properties(_connection.Handler, ref count, ids, loc,
                        errors);
                    break;
                case LocationValue.LocationFourth:
                    _result = RTDB.Data.Client.BaseFunctions.GetLocation4Properties(_connection.Handler, ref count, ids, loc,
                        errors);
                    break;
                case LocationValue.LocationFifth:
                    _result = RTDB.Data.Client.BaseFunctions.GetLocation5Properties(_connection.Handler, ref count, ids, loc,
                        errors);
                    break;
                // An unlisted `LocationValue` makes no native call. `_result` stays 0, so every
                // entry comes back with location 0 and error 0.
                default:
                    break;
            }

            GetErrorMessage(_result);

            // Every id gets an entry with its own error code; there is no count check for this
            // batch.
            List<PropertyLocations> data = new List<PropertyLocations>();
            PropertyLocations property = null;
            for (int j = 0; j < ids.Length; j++)
            {
                property = new PropertyLocations();
                property.ID = ids[j];
                property.Location = loc[j];
                property.Error = errors[j];
                data.Add(property);
            }
            return data;
        }
        /// <summary>
        /// The native call fills one byte per id; these are widened to `int` for the return value.
        /// </summary>
        public int[] GetMses(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            byte[] msfs = new byte[count];
            uint[] errors = new uint[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetMsProperties(_connection.Handler, ref count, ids, msfs, errors);
            GetErrorMessage(_result);
            // A reported count different from the id count throws with the collected error codes.
            SmallErrorCodeHandle(count, errors);
            return msfs.Select(
                item => (int)item
              ).ToArray();
        }
        /// <summary>
        /// Returns the float written for each id; a short count throws.
        /// </summary>
        public float[] GetCompdevs(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            float[] values = new float[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetCompdevsProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// Integer values per id; the same count check as the other scalar getters applies.
        /// </summary>
        public int[] GetCompmaxs(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            int[] values = new int[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetCompmaxsProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// Same pattern; `values` keeps its default 0 for any entry the server does not fill.
        /// </summary>
        public int[] GetCompmins(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            int[] values = new int[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetCompminsProperties (_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// Float values per id, checked the same way.
        /// </summary>
        public float[] GetExcdevs(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            float[] values = new float[count];
            uint _result =RTDB.Data.Client.BaseFunctions.GetExcdevsProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// Integer values per id, checked the same way.
        /// </summary>
        public int[] GetExcMaxs(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            int[] values = new int[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetExcMaxsProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// Integer values per id, checked the same way.
        /// </summary>
        public int[] GetExcMins(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            int[] values = new int[count];
            uint _result =RTDB.Data.Client.BaseFunctions.GetExcMinsProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// The raw bytes are returned unchanged.
        /// </summary>
        public byte[] GetClassofs(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            byte[] values = new byte[count];
            uint _result =RTDB.Data.Client.BaseFunctions.GetClassofsProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// Each entry is the table id the server reports for that point, as an unsigned 16-bit
        /// number.
        /// </summary>
        public ushort[] GetTables(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            ushort[] values = new ushort[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetTablesProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// Byte flags are turned into booleans, and only the byte value 1 counts as true.
        /// </summary>
        public bool[] GetSummarys(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            byte[] values = new byte[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetSummarysProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            // Example: bytes {1, 0, 2} become {true, false, false}.
            return values.Select(item => item == 1 ? true : false).ToArray();
        }
        /// <summary>
        /// Same byte-to-bool rule: only 1 becomes true.
        /// </summary>
        public bool[] GetMirrors(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            byte[] values = new byte[count];
            uint _result =RTDB.Data.Client.BaseFunctions.GetMirrorsProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values.Select(mirror => mirror == 1 ? true : false).ToArray();
        }
        /// <summary>
        /// Same byte-to-bool rule.
        /// </summary>
        public bool[] GetCompress(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            byte[] values = new byte[count];
            uint _result =RTDB.Data.Client.BaseFunctions.GetCompressProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values.Select(compress => compress == 1 ? true : false).ToArray();
        }
        /// <summary>
        /// Same byte-to-bool rule.
        /// </summary>
        public bool[] GetSteps(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            byte[] values = new byte[count];
            uint _result =RTDB.Data.Client.BaseFunctions.GetStepsProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values.Select(step => step == 1 ? true : false).ToArray();
        }
        /// <summary>
        /// Same byte-to-bool rule.
        /// </summary>
        public bool[] GetShutDowns(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            byte[] values = new byte[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetShutDownsProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values.Select(item => item == 1 ? true : false).ToArray();
        }
        /// <summary>
        /// Same byte-to-bool rule.
        /// </summary>
        public bool[] GetArchives(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            byte[] values = new byte[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetArchivesProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values.Select(item => item == 1 ? true : false).ToArray();
        }
        /// <summary>
        /// Strings are read into buffers that hold the whole field. Each buffer is freed right after it
        /// is converted, and the same pattern holds for units, changers, creators, sources, instruments
        /// and equations.
        /// </summary>
        public string[] GetDescs(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            IntPtr[] values = new IntPtr[count];
            for (int i = 0; i < count; i++)
            {
                // Each buffer is `SELLELIO_DESC_SIZE` bytes, so one description fits in one block.
                values[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * Sellelio_SysConst.SELLELIO_DESC_SIZE);
            }
            uint _result =RTDB.Data.Client.BaseFunctions.GetDescsProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result, values);
            // A short count frees all buffers and throws, so the loop below runs only when every
            // id was answered.
            SmallErrorCodeHandle(count, values, errors);
            List<string> data = new List<string>();
            foreach (IntPtr item in values)
            {
                data.Add(Marshal.PtrToStringAnsi(item));
                Marshal.FreeCoTaskMem(item);
            }
            return data.ToArray();
        }
        public string[] GetUnits(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            int length = count;
            uint[] errors = new uint[count];
            IntPtr[] values = new IntPtr[count];
            for (int i = 0; i < length; i++)
            {
                // Each unit is read into an 80-byte buffer, the `TAG_TABLE_NAME_LEN` size.
                values[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * TAG_TABLE_NAME_LEN);
            }
            // Ownership and freeing follow `GetDescs`: failure or a short count frees everything
            // before throwing.
            uint _result =RTDB.Data.Client.BaseFunctions.GetUnitsProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result, values);
            SmallErrorCodeHandle(count, values, errors);
            List<string> data = new List<string>();
            foreach (IntPtr item in values)
            {
                data.Add(Marshal.PtrToStringAnsi(item));
                Marshal.FreeCoTaskMem(item);
            }
            return data.ToArray();
        }
        public string[] GetChangers(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            int length = count;
            uint[] errors = new uint[count];
            IntPtr[] values = new IntPtr[count];
            for (int i = 0; i < length; i++)
            {
                // Same 80-byte buffers for user names of the last change.
                values[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * TAG_TABLE_NAME_LEN);
            }
            uint _result =RTDB.Data.Client.BaseFunctions.GetChangersProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result, values);
            SmallErrorCodeHandle(count, values, errors);
            List<string> data = new List<string>();
            foreach (IntPtr item in values)
            {
                data.Add(Marshal.PtrToStringAnsi(item));
                Marshal.FreeCoTaskMem(item);
            }
            return data.ToArray();
        }
        public string[] GetCreators(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            int length = count;
            uint[] errors = new uint[count];
            IntPtr[] values = new IntPtr[count];
            for (int i = 0; i < length; i++)
            {
                // Same 80-byte buffers for creator names.
                values[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * TAG_TABLE_NAME_LEN);
            }
            uint _result = RTDB.Data.Client.BaseFunctions.GetCreatorsProperties(_connection.Handler, ref count, ids, values, errors);
            GetErrorMessage(_result, values);
            SmallErrorCodeHandle(count, values, errors);
            List<string> data = new List<string>();
            foreach (IntPtr item in values)
            {
                data.Add(Marshal.PtrToStringAnsi(item));
                Marshal.FreeCoTaskMem(item);
            }
            return data.ToArray();
        }
        /// <summary>
        /// Float per id; a short count throws.
        /// </summary>
        public float[] GetLowLimits(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            float[] values = new float[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetLowLimitsProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// Float per id; a short count throws.
        /// </summary>
        public float[] GetHighLimits(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            float[] values = new float[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetHighLimitsProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// Float per id; a short count throws.
        /// </summary>
        public float[] GetTypicals(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            float[] values = new float[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetTypicalsProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// The server returns an integer per id, and each one is converted with
        /// `RTDBConvert.ConvertToDateTime`.
        /// </summary>
        public DateTime[] GetChangeDates(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            int[] values = new int[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetChangeDatesProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values.Select(item => RTDBConvert.ConvertToDateTime(item)).ToArray();
        }
        /// <summary>
        /// Same integer-to-`DateTime` conversion as `GetChangeDates`.
        /// </summary>
        public DateTime[] GetCreateDates(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            int[] values = new int[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetCreateDatesProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values.Select(item => RTDBConvert.ConvertToDateTime(item)).ToArray();
        }
        /// <summary>
        /// `short` values per id; a short count throws.
        /// </summary>
        public short[] GetDigits(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            short[] values = new short[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetDigitsProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// Float per id; a short count throws.
        /// </summary>
        public float[] GetCompdevPercents(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            float[] values = new float[count];
            uint _result =
                RTDB.Data.Client.BaseFunctions.GetCompdevPercentsProperties(_connection.Handler, ref count, ids,
                    values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// Float per id; a short count throws.
        /// </summary>
        public float[] GetExcdevPercents(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            float[] values = new float[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetExcdevPercentsProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        public string[] GetSources(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            int length = count;
            uint[] errors = new uint[count];
            IntPtr[] values = new IntPtr[count];
            for (int i = 0; i < length; i++)
            {
                // Source strings use `SELLELIO_SOURCE_SIZE` buffers rather than the 80-byte size
                // used for units.
                values[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * Sellelio_SysConst.SELLELIO_SOURCE_SIZE);
            }
            uint _result = RTDB.Data.Client.BaseFunctions.GetSourcesProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result, values);
            SmallErrorCodeHandle(count, values, errors);
            List<string> data = new List<string>();
            foreach (IntPtr item in values)
            {
                data.Add(Marshal.PtrToStringAnsi(item));
                Marshal.FreeCoTaskMem(item);
            }
            return data.ToArray();
        }
        /// <summary>
        /// Same byte-to-bool rule as the other flag getters: only 1 becomes true.
        /// </summary>
        public bool[] GetIsScans(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            byte[] values = new byte[count];
            uint _result = RTDB.Data.Client.BaseFunctions.GetScansProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values.Select(item => item == 1 ? true : false).ToArray();
        }
        public string[] GetInstruments(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            int length = count;
            uint[] errors = new uint[count];
            IntPtr[] values = new IntPtr[count];
            for (int i = 0; i < length; i++)
            {
                // Instrument strings use the 80-byte `TAG_TABLE_NAME_LEN` buffers.
                values[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * TAG_TABLE_NAME_LEN);
            }
            uint _result = RTDB.Data.Client.BaseFunctions.GetInstrumentsProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result, values);
            SmallErrorCodeHandle(count, values, errors);
            List<string> data = new List<string>();
            foreach (IntPtr item in values)
            {
                data.Add(Marshal.PtrToStringAnsi(item));
                Marshal.FreeCoTaskMem(item);
            }
            return data.ToArray();
        }
        /// <summary>
        /// Selects the first or second user integer field by enum value.
        /// </summary>
        public int[] GetUserInts(int[] ids, UserIntValue userint)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            int[] data = new int[count];
            uint[] errors = new uint[count];
            uint _result = 0;
            switch (userint)
            {
                case UserIntValue.UserIntFirst:
                    _result = RTDB.Data.Client.BaseFunctions.GetUserInt1sProperties(this._connection.Handler, ref count, ids,
                        data, errors);
                    break;
                case UserIntValue.UserIntSecond:
                    _result = RTDB.Data.Client.BaseFunctions.GetUserInt2sProperties(this._connection.Handler, ref count, ids,
                        data, errors);
                    break;
                // Any other enum value makes no native call, so zeros come back for every id with
                // no error raised.
                default:
                    break;
            }
            GetErrorMessage(_result);
            // After a real call, a short count throws with the per-id errors.
            SmallErrorCodeHandle(count, errors);
            return data;
        }
        /// <summary>
        /// Float counterpart of `GetUserInts`: an unlisted enum value returns zeros without a
        /// native call.
        /// </summary>
        public float[] GetUserReals(int[] ids, UserRealValue userreal)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            float[] data = new float[count];
            uint[] errors = new uint[count];
            uint _result = 0;
            switch (userreal)
            {
                case UserRealValue.UserRealFirst:
                    _result = BaseFunctions.GetUserReal1sProperties(this._connection.Handler, ref count, ids,
                        data, errors);
                    break;
                case UserRealValue.UserRealSecond:
                    _result = BaseFunctions.GetUserReal2sProperties(this._connection.Handler, ref count, ids,
                        data, errors);
                    break;
                default:
                    break;
            }
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return data;
        }
        public string[] GetEquations(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            int length = count;
            uint[] errors = new uint[count];
            IntPtr[] values = new IntPtr[count];
            for (int i = 0; i < length; i++)
            {
                // Each buffer is `SELLELIO_MAX_EQUATION_SIZE` bytes. Example: 100 ids reserve 100
                // × 63488 = 6,348,800 bytes for the duration of the call.
                values[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(byte)) * Sellelio_SysConst.SELLELIO_MAX_EQUATION_SIZE);
            }
            uint _result = BaseFunctions.GetEquationsProperties(this._connection.Handler,
                ref count, ids, values, errors);
            // Failure and short-count handling free all equation buffers, as in `GetDescs`.
            GetErrorMessage(_result, values);
            SmallErrorCodeHandle(count, values, errors);
            List<string> data = new List<string>();
            foreach (IntPtr item in values)
            {
                data.Add(Marshal.PtrToStringAnsi(item));
                Marshal.FreeCoTaskMem(item);
            }
            return data.ToArray();
        }
        /// <summary>
        /// Trigger bytes are returned unconverted.
        /// </summary>
        public byte[] GetTriggers(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            byte[] values = new byte[count];
            uint _result = BaseFunctions.GetTriggersProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// Raw bytes per id, unconverted.
        /// </summary>
        public byte[] GetTimecopys(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            byte[] values = new byte[count];
            uint _result = BaseFunctions.GetTimecopysProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }
        /// <summary>
        /// Integer per id; a short count throws.
        /// </summary>
        public int[] GetPeriods(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length;
            uint[] errors = new uint[count];
            int[] values = new int[count];
            uint _result = BaseFunctions.GetPeriodsProperties(this._connection.Handler,
                ref count, ids, values, errors);
            GetErrorMessage(_result);
            SmallErrorCodeHandle(count, errors);
            return values;
        }

        #endregion

        #region 加载未加载的数据点的值和元数据
        /// <summary>
        /// Decodes the server's bit mask into the enum members whose bits are all set. Example:
        /// flag 5 with members 1, 2 and 4 yields 1 and 4. A member whose value is 0 would match any
        /// flag.
        /// </summary>
        public TagLoadMemoryFlag[] QueryLoadMemory()
        {
            int flag = 0;
            uint _result = RTDB.Data.Client.BaseFunctions.QueryLoadMemory(this._connection.Handler, out flag);
            GetErrorMessage(_result);
            List<TagLoadMemoryFlag> data = new List<TagLoadMemoryFlag>();
            foreach (TagLoadMemoryFlag item in Enum.GetValues(typeof(TagLoadMemoryFlag)))
            {
                if (((int)item & flag) == ((int)item))
                {
                    data.Add(item);
                }
            }
            return data.ToArray();
        }
        public int SetLoadMemory(TagLoadMemoryFlag[] loadMemoryFlag)
        {
            // Null or empty input returns 0 without a native call.
            if (loadMemoryFlag == null || loadMemoryFlag.Length <= 0) return 0;
            int loadFlag = 0;
            foreach (TagLoadMemoryFlag item in loadMemoryFlag)
            {
                // The requested flags are OR-ed into one mask. Example: flags 1 and 4 give 5.
                loadFlag |= (int)item;
            }
            // A mask of 0 sends nothing and returns 0.
            if (loadFlag <= 0) return 0;
            // `loadFlag` is handed over by `out`; after the call it holds the mask that the
            // requested flags are checked against below.
            uint _result = RTDB.Data.Client.BaseFunctions.SetLoadMemory(_connection.Handler, out loadFlag);
            GetErrorMessage(_result);
            int loadmemorycount = 0;
            foreach (TagLoadMemoryFlag item in loadMemoryFlag)
            {
                // `LOAD_EMPTY_POINT` is left out of the count. The result is the number of other
                // requested flags fully present in the mask written back, so requesting 1 and 2
                // with 1 returned gives 1.
                if (item == TagLoadMemoryFlag.LOAD_EMPTY_POINT) continue;
                if (((int)item & loadFlag) == ((int)item))
                {
                    loadmemorycount++;
                }
            }
            return loadmemorycount;
        }
        public long QueryNeedMemorySize(TagLoadMemoryFlag loadMemoryFlag)
        {
            long memorySize = 0;
            int flag = (int)loadMemoryFlag;
            // The flag goes in by `ref` and the byte count comes back through `out memorySize`; a
            // failing result throws.
            uint _result = RTDB.Data.Client.BaseFunctions.QueryNeedMemorySize(this._connection.Handler, ref flag,out memorySize);
            GetErrorMessage(_result);
            return memorySize;
        }
        #endregion

        #region 写结构化数据类型

        /// <summary>
        /// 写入结构化数据类型
        /// </summary>
        /// <param name="namedTypeData"></param>
        /// <returns></returns>
        public byte[] WriteNamedTypeFieldByName(NamedTypeDataModel namedTypeData)
        {
            // Unpacks the model and forwards to the overload below, so its id and field checks
            // apply.
            return WriteNamedTypeFieldByName(namedTypeData.Id, namedTypeData.Value);
        }

        /// <summary>
        /// Hands on to ServerImpl.WriteNamedTypeFieldByName, which sizes the record from the point's
        /// named type and writes each given field into it by name.
        /// </summary>
        public byte[] WriteNamedTypeFieldByName(int tagId, List<NamedTypeFieldValue> fields)
        {
            // A non-positive id or an empty field list returns `null` without contacting the
            // server.
            if (tagId <= 0 || fields == null || fields.Count == 0)
                return null;
            // A new `ServerImpl` is created on each call over the same connection, and this
            // instance is passed along to it.
            return new ServerImpl(_connection).WriteNamedTypeFieldByName(new NamedTypeDataModel { Id = tagId, Value = fields }, this);
        }
        /// <summary>
        /// 根据实际值获得对应的字节数组
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        private byte[] GetBytes(NamedTypeFieldValue field)
        {
            byte[] buffer = null;
            if (field == null) return buffer;
            switch (field.FieldType)
            {
                case DataType.DateTime:
                    buffer = BitConverter.GetBytes(RTDBConvert.ConvertToMsSeconds(Convert.ToDateTime(field.Value)));
                    break;
                case DataType.BOOL:
                    buffer = new byte[] { BitConverter.GetBytes(Convert.ToBoolean(field.Value))[0] };
                    break;
                case DataType.INT64:
                    buffer = BitConverter.GetBytes(Convert.ToInt64(field.Value));
                    break;
                case DataType.UINT32:
                    buffer = BitConverter.GetBytes(Convert.ToUInt32(field.Value));
                    break;
                case DataType.INT32:
                    buffer = BitConverter.GetBytes(Convert.ToInt32(field.Value));
                    break;
                case DataType.UINT16:
                    buffer = BitConverter.GetBytes(Convert.ToUInt16(field.Value));
                    break;
                case DataType.INT16:
                    buffer = BitConverter.GetBytes(Convert.ToInt16(field.Value));
                    break;
                case DataType.UINT8:
                    buffer = BitConverter.GetBytes((short)Convert.ToByte(field.Value));
                    break;
                case DataType.INT8:
                    buffer = BitConverter.GetBytes((short)Convert.ToSByte(field.Value));
                    break;
                case DataType.CHAR:
                    buffer = new byte[] { BitConverter.GetBytes(Convert.ToChar(field.Value))[0] };
                    break;
                case DataType.REAL32:
                    buffer = BitConverter.GetBytes(Convert.ToSingle(field.Value));
                    break;
                case DataType.REAL64:
                    buffer = BitConverter.GetBytes(Convert.ToDouble(field.Value));
                    break;
                case DataType.REAL16:                    
                    break;
                case DataType.COOR:
                    buffer = (byte[])field.Value;
                    break;
                case DataType.BLOB:
                    break;
                case DataType.STRING:
                    String repStr = Convert.ToString(field.Value);
                    break;
                default:                    
                    break;
            }
            return buffer;
        }

        #endregion

        #region 获取方程信息

        /// <summary>
        /// 根据ID获取方程内容
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetEquationById(int id)
        {
            // A negative id returns `null` without a native call.
            if (id < 0)
            {
                return null;
            }
            // The equation text is read into a SELLELIO_MAX_EQUATION_SIZE (63488-byte) buffer.
            // Every '?' in the result is replaced by a space and the string is trimmed.
            IntPtr contentPtr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Sellelio_SysConst.SELLELIO_MAX_EQUATION_SIZE);
            uint _result = RTDB.Data.Client.BaseFunctions.GetEquationById(this._connection.Handler, id, contentPtr);
            // A failing call frees the buffer and throws; on success the buffer is freed after the
            // text is copied out.
            GetErrorMessage(_result, contentPtr);
            string equation = Marshal.PtrToStringAnsi(contentPtr);
            // The check is a shortcut: a string without '?' skips the replace and is also not
            // trimmed.
            if (equation.Contains("?"))
            {
                equation = equation.Replace('?', ' ').Trim();
            }
            Marshal.FreeCoTaskMem(contentPtr);
            return equation;
        }
        /// <summary>
        /// 根据名称获取方程内容
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetEquationByFileName(string fileName)
        {
            // An empty name returns `null` without a native call.
            if (string.IsNullOrEmpty(fileName))
                return null;
            // A failed call frees the buffer and throws before the text is read.
            IntPtr contentPtr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Sellelio_SysConst.SELLELIO_MAX_EQUATION_SIZE);
            uint _result = RTDB.Data.Client.BaseFunctions.GetEquationByFileName(this._connection.Handler, fileName, contentPtr);
            GetErrorMessage(_result, contentPtr);
            string equation = Marshal.PtrToStringAnsi(contentPtr);
            // Same '?' handling as `GetEquationById`: when any '?' is present, each one becomes a
            // space and the result is trimmed.
            if (equation.Contains("?"))
            {
                equation = equation.Replace('?', ' ').Trim();
            }
            Marshal.FreeCoTaskMem(contentPtr);
            return equation;
        }
        #endregion

        #region 高低值操作
        /// <summary>
        /// 插入带有高低值数据点
        /// </summary>
        /// <param name="fullPoint"></param>
        /// <returns></returns>
        public int InsertMaxPoint(FullPoint fullPoint)
        {
            // The base and scan parts go by `ref`; the calculation part with high and low values
            // is marshalled into an HGlobal block of `Marshal.SizeOf(Sellelio_MaxCalcPoint)`
            // bytes.
            Sellelio_Point basePoint = RTDBConvert.ConvertToBasePoint(fullPoint.BasePoint);
            Sellelio_ScanPoint scanPoint = RTDBConvert.ConvertToScanPoint(fullPoint.ScanPoint);
            Sellelio_MaxCalcPoint calcPoint = RTDBConvert.ConvertToMaxCalcPoint(fullPoint.ClacPoint);
            IntPtr intptr = IntPtr.Zero;
            int len = Marshal.SizeOf(typeof(Sellelio_MaxCalcPoint));
            intptr = Marshal.AllocHGlobal(len);
            Marshal.StructureToPtr(calcPoint, intptr, true);
            uint _result = RTDB.Data.Client.BaseFunctions.InsertMaxPoint(this._connection.Handler, ref basePoint, ref scanPoint, intptr);
            // The block is freed before the result is checked, so it is released whether or not
            // the call failed.
            Marshal.FreeHGlobal(intptr);
            GetErrorMessage(_result);
            // Returns the id the native call wrote back into `basePoint`.
            return basePoint.id;
        }
       /// <summary>
        /// 根据数据点ID获取数据点的高低值
       /// </summary>
       /// <param name="ids"></param>
       /// <returns></returns>
        public FullPoint[] GetMaxPointsProperty(int[] ids)
        {
            if (ids == null || ids.Length <= 0) return null;
            int count = ids.Length; 
            Sellelio_Point[] basePoints = new Sellelio_Point[count];
            Sellelio_ScanPoint[] scanPoints = new Sellelio_ScanPoint[count];
            Sellelio_MaxCalcPoint[] calcPoints = new Sellelio_MaxCalcPoint[count];
            uint[] errors = new uint[count];
            for (int i = 0; i < count; i++)
            {
                // Only the ids are set; the scan and calc arrays start as default structs for the
                // native call to fill.
                basePoints[i].id = ids[i];  //basePoints数组仅存储ID，其他属性均为空
            }
            List<FullPoint> list = new List<FullPoint>();
            uint _result = RTDB.Data.Client.BaseFunctions.GetMaxPointsProperty(this._connection.Handler, count, basePoints, scanPoints, calcPoints, errors);
            GetErrorMessage(_result);
            // Points with a per-id error are left out, so the returned array can be shorter than
            // `ids`.
            for (int i = 0; i < count; i++)
            {
                if (errors[i] == 0)
                {
                    FullPoint point = new FullPoint();
                    // The high/low calculation struct is converted through the same
                    // `ConvertToCalcPoint` name used for ordinary calc points.
                    point.ClacPoint =RTDBConvert.ConvertToCalcPoint(calcPoints[i]);
                    point.BasePoint = RTDBConvert.ConvertToBasePoint(basePoints[i]);
                    point.ScanPoint = RTDBConvert.ConvertToScanPoint(scanPoints[i]);
                    list.Add(point);
                }
            }
            return list.ToArray();
        }
        /// <summary>
        /// 获取回收站带有高低值数据点的属性信息
        /// </summary>
        /// <param name="fullPoint"></param>
        /// <returns></returns>
        public FullPoint GetRecycledMaxPointProperty(FullPoint fullPoint)
        {
            // A null argument returns an empty `FullPoint` rather than `null` or an exception.
            if (fullPoint == null) return new FullPoint();
            IntPtr basePointPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Sellelio_Point)));
            IntPtr scanPointPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Sellelio_ScanPoint)));
            IntPtr calcPointPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Sellelio_MaxCalcPoint)));
            Marshal.StructureToPtr(RTDBConvert.ConvertToBasePoint(fullPoint.BasePoint), basePointPtr, true);
            Marshal.StructureToPtr(RTDBConvert.ConvertToScanPoint( fullPoint.ScanPoint), scanPointPtr, true);
            Marshal.StructureToPtr(RTDBConvert.ConvertToMaxCalcPoint(fullPoint.ClacPoint), calcPointPtr, true);
            // All three parts are passed as unmanaged blocks that the native call can read and
            // overwrite.
            uint result = RTDB.Data.Client.BaseFunctions.GetRecycledMaxPointProperty(this._connection.Handler, basePointPtr, scanPointPtr, calcPointPtr);
            FullPoint point = new FullPoint();
            // The structs are copied out of unmanaged memory before the blocks are freed, since
            // the pointers are invalid afterwards.
            Sellelio_Point baseStruct = (Sellelio_Point)Marshal.PtrToStructure(basePointPtr, typeof(Sellelio_Point));
            Sellelio_ScanPoint scanStruct = (Sellelio_ScanPoint)Marshal.PtrToStructure(scanPointPtr, typeof(Sellelio_ScanPoint));
            Sellelio_MaxCalcPoint calcStruct = (Sellelio_MaxCalcPoint)Marshal.PtrToStructure(calcPointPtr, typeof(Sellelio_MaxCalcPoint));
            // All three blocks are freed before the result check, so a failing call does not leak
            // them.
            Marshal.FreeHGlobal(basePointPtr);
            Marshal.FreeHGlobal(scanPointPtr);
            Marshal.FreeHGlobal(calcPointPtr);
            // This overload does not throw on zero or on the one other code it lets through; in
            // those cases the structs read back above are returned.
            GetErrorMessage(result);
            point.BasePoint =RTDBConvert.ConvertToBasePoint(baseStruct);
            point.ScanPoint =RTDBConvert.ConvertToScanPoint( scanStruct);
            point.ClacPoint =RTDBConvert.ConvertToCalcPoint(calcStruct);
            return point;
        }
        /// <summary>
        /// 更新带有高低值数据点的属性
        /// </summary>
        /// <param name="fullPoint"></param>
        /// <returns></returns>
        public bool UpdateMaxPointProperty(FullPoint fullPoint)
        {
            // A null argument returns `false` without a native call.
            if (fullPoint == null) return false;
            IntPtr basePointPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Sellelio_Point)));
            IntPtr scanPointPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Sellelio_ScanPoint)));
            IntPtr calcPointPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Sellelio_MaxCalcPoint)));
            Marshal.StructureToPtr(RTDBConvert.ConvertToBasePoint(fullPoint.BasePoint), basePointPtr, true);
            Marshal.StructureToPtr(RTDBConvert.ConvertToScanPoint(fullPoint.ScanPoint), scanPointPtr, true);
            Marshal.StructureToPtr(RTDBConvert.ConvertToMaxCalcPoint(fullPoint.ClacPoint), calcPointPtr, true);
            // The three parts are written to unmanaged blocks and passed by pointer; the native
            // call reads the updated properties from them.
            uint result = RTDB.Data.Client.BaseFunctions.UpdateMaxPointProperty(this._connection.Handler, basePointPtr, scanPointPtr, calcPointPtr);
            // The blocks are freed before the result check, so they are released on both success
            // and failure.
            Marshal.FreeHGlobal(basePointPtr);
            Marshal.FreeHGlobal(scanPointPtr);
            Marshal.FreeHGlobal(calcPointPtr);
            GetErrorMessage(result);
            return true;        
        }
        #endregion
    }
}
