using Sellelio.DotNetSDK.Model;
using Sellelio.DotNetSDK.Model.Data;
using System;
using System.Collections.Generic;


namespace Sellelio.DotNetSDK.Inter
{
    /// <summary>
    /// Snapshot级别相关操作接口
    /// </summary>
    public interface ISnapshot
    {
        /// <summary>
        /// 连接对象
        /// </summary>
        /// <param name="conn">Conn.</param>
        void SetConnection(Sellelio.DotNetSDK.Common.RTDBConnection conn);

        /// <summary>
        /// 获取Int类型快照值
        /// </summary>
        /// <returns>Int类型快照值集合.</returns>
        /// <param name="ids">Tag Id 集合.</param>
        Entity<IntData> GetIntSnapshots(Int32[] ids);

        /// <summary>
        /// 向快照库写入Int类型快照值
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">快照值实体.</param>
        [System.Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutIntSnapshotsCollection(List<IntData>) 方法 ")]
        int PutIntSnapshots(Entity<IntData> list);

        /// <summary>
        /// 获取Float类型快照值
        /// </summary>
        /// <returns>Float类型快照值集合.</returns>
        /// <param name="ids">Tag Id 集合.</param>
        Entity<FloatData> GetFloatSnapshots(Int32[] ids);

        /// <summary>
        /// 向快照库写入Float类型快照值
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">快照值实体.</param>
        [System.Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutFloatSnapshotsCollection(List<FloatData>) 方法 ")]
        int PutFloatSnapshots(Entity<FloatData> list);

        /// <summary>
        /// 获取String类型快照值
        /// </summary>
        /// <returns>String类型快照值集合.</returns>
        /// <param name="ids">Tag Id 集合.</param>
        Entity<StringData> GetStringSnapshots(Int32[] ids);

        /// <summary>
        /// 向快照库写入String类型快照值
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">快照值实体.</param>
        [System.Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutStringSnapshotsCollection(List<StringData>) 方法 ")]
        int PutStringSnapshots(Entity<StringData> list);

        /// <summary>
        /// 获取Blob类型快照值
        /// </summary>
        /// <returns>Blob类型快照值集合.</returns>
        /// <param name="ids">Tag Id 集合.</param>
        Entity<BlobData> GetBlobSnapshots(Int32[] ids);

        /// <summary>
        /// 向快照库写入Blob类型快照值
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">快照值实体.</param>
        [System.Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutBlobSnapshotsCollection(List<BlobData>) 方法 ")]
        int PutBlobSnapshots(Entity<BlobData> list);

        /// <summary>
        /// 获取COOR类型快照值
        /// </summary>
        /// <returns>COOR类型快照值集合.</returns>
        /// <param name="ids">Tag Id 集合.</param>
        Entity<CoorData> GetCoorSnapshots(Int32[] ids);

        /// <summary>
        /// 向快照库写入COOR类型快照值
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">快照值实体.</param>
        [System.Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutCoorSnapshotsCollection(List<CoorData>) 方法 ")]
        int PutCoorSnapshots(Entity<CoorData> list);

        /// <summary>
        /// 修正Int类型快照值
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">需要修正的快照值实体.</param>
        int FixIntSnapshots(Entity<IntData> list);

        /// <summary>
        /// 修正Float类型快照值
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">需要修正的快照值实体.</param>
        int FixFloatSnapshots(Entity<FloatData> list);

        /// <summary>
        /// 修正COOR类型快照值
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="list">需要修正的快照值实体.</param>
        int FixCoorSnapshots(Entity<CoorData> list);

        /// <summary>
        /// 订阅指定 Tag 的快照值
        /// </summary>
        /// <param name="ids">需要订阅快照值的Tag Id 集合.</param>
        /// <param name="callback">订阅快照值回调方法.</param>
        void IntSubscribeSnapshots(Int32[] ids, IntDataChangeDelegate callback);

        /// <summary>
        /// 订阅指定 Tag 的快照值
        /// </summary>
        /// <param name="ids">需要订阅快照值的Tag Id 集合.</param>
        /// <param name="callback">订阅快照值回调方法.</param>
        void FloatSubscribeSnapshots(Int32[] ids, FloatDataChangeDelegate callback);

        /// <summary>
        /// 取消订阅 Tag 的快照值
        /// </summary>
        void CancelSubscribeSnapshots();

        /// <summary>
        /// Reads the DateTime-typed snapshot of each tag in ids, returned as one collection.
        /// </summary>
        Entity<DateTimeData> GetDateTimeSnapshots(Int32[] ids);

        /// <summary>
        /// PutDateTimeSnapshots
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="datas">需要写入的快照.</param>
        int PutDateTimeSnapshots(System.Collections.Generic.List<DateTimeData> datas);

        /// <summary>
        /// PutDateTimeSnapshots
        /// </summary>
        /// <returns>返回写入成功的point个数.</returns>
        /// <param name="datas">需要写入的快照.</param>
        /// <param name="errorList">写入失败的快照列.</param>
        int PutDateTimeSnapshots(System.Collections.Generic.List<DateTimeData> datas, out System.Collections.Generic.List<DateTimeData> errorList);

        /// <summary>
        /// 获取NamedType类型快照值(model模式)
        /// </summary>
        /// <returns>NamedType类型快照值.</returns>
        /// <param name="id">Tag Id.</param>
        NamedTypeDataModel GetNamedTypeSnapshotModel(int id);

        /// <summary>
        /// 获取NamedType类型快照值(Byte模式)实际存储
        /// </summary>
        /// <returns>NamedType类型快照值.</returns>
        /// <param name="id">Tag Id.</param>
        /// <param name="length">长度.</param>
        NamedTypeDataByte GetNamedTypeSnapshotByte(int id, int length);

        /// <summary>
        /// 获取NamedType类型快照值(model模式)
        /// </summary>
        /// <returns>NamedType类型快照值.</returns>
        /// <param name="ids">Tag Id 集合</param>
        List<NamedTypeDataModel> GetNamedTypeSnapshotsModel(int[] ids);

        /// <summary>
        /// 获取NamedType类型快照值(Byte模式)实际存储
        /// </summary>
        /// <returns>NamedType类型快照值.</returns>
        /// <param name="idsAndLength">Tag Id 与长度.</param>
        List<NamedTypeDataByte> GetNamedTypeSnapshotsByte(Dictionary<int, int> idsAndLength);



        /// <summary>
        /// 向快照库写一个NamedType
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="namedTypeData">NamedType  实体</param>
        bool PutNamedTypeSnapshot(NamedTypeDataModel namedTypeData);

        /// <summary>
        /// 将NamedType类型数据写入快照库(直接写入实际值)
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="namedTypeData">NamedType  实体</param>
        bool PutNamedTypeSnapshot(NamedTypeDataByte namedTypeData);

        /// <summary>
        /// 将NamedType类型数据写入快照库
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="namedTypeDatas">NamedType  实体集合</param>
        [System.Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutNamedTypeSnapshots(List<NamedTypeDataModel>,  out List<NamedTypeDataModel>) 方法 ")]
        int PutNamedTypeSnapshots(List<NamedTypeDataModel> namedTypeDatas);

        /// <summary>
        /// 将NamedType类型数据写入快照库(直接写入实际值)
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="namedTypeDatas">NamedType  实体集合</param>
        int PutNamedTypeSnapshots(List<NamedTypeDataByte> namedTypeDatas);

        /// <summary>
        /// 将NamedType类型数据写入快照库
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="namedTypeDatas">NamedType  实体集合</param>
        int PutNamedTypeSnapshots(List<NamedTypeDataModel> namedTypeDatas, out List<NamedTypeDataModel> errors);

        /// <summary>
        /// 将NamedType类型数据写入快照库(直接写入实际值)
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="namedTypeDatas">NamedType  实体集合</param>
        int PutNamedTypeSnapshots(List<NamedTypeDataByte> namedTypeDatas, out List<NamedTypeDataByte> errors);


        /// <summary>
        /// These Collection writers return an EntityResult that carries per-item error information,
        /// unlike the older count-returning writers above.
        /// </summary>
        EntityResult<IntData> PutIntSnapshotsCollection(System.Collections.Generic.List<IntData> list);
        /// <summary>
        /// Float counterpart of PutIntSnapshotsCollection; the result reports which items failed.
        /// </summary>
        EntityResult<FloatData> PutFloatSnapshotsCollection(System.Collections.Generic.List<FloatData> list);
        /// <summary>
        /// COOR counterpart; use this instead of the obsolete PutCoorSnapshots when failures must
        /// be known.
        /// </summary>
        EntityResult<CoorData> PutCoorSnapshotsCollection(System.Collections.Generic.List<CoorData> list);
        /// <summary>
        /// BLOB counterpart; replaces the obsolete PutBlobSnapshots.
        /// </summary>
        EntityResult<BlobData> PutBlobSnapshotsCollection(System.Collections.Generic.List<BlobData> list);
        /// <summary>
        /// STRING counterpart; replaces the obsolete PutStringSnapshots.
        /// </summary>
        EntityResult<StringData> PutStringSnapshotsCollection(System.Collections.Generic.List<StringData> list);
        /// <summary>
        /// DateTime counterpart; gives error details where PutDateTimeSnapshots only returns a
        /// count and an error list.
        /// </summary>
        EntityResult<DateTimeData> PutDateTimeSnapshotsCollection(System.Collections.Generic.List<DateTimeData> list);
    }
}
