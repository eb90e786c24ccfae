using Sellelio.DotNetSDK.Model;
using Sellelio.DotNetSDK.Model.Data;
using Sellelio.DotNetSDK.Model.Historian;

namespace Sellelio.DotNetSDK.Inter
{
    /// <summary>
    /// 历史库相关操作接口
    /// </summary>
    public interface IHistorian
    {
        /// <summary>
        /// 连接对象
        /// </summary>
        /// <param name="conn">Conn.</param>
        void SetConnection(Sellelio.DotNetSDK.Common.RTDBConnection conn);

        /// <summary>
        ///  查询指定时间范围 历史库归档个数(number)
        /// </summary>
        /// <returns>个数.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        int GetNumberArchivedValuesCount(int id, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取历史库归档值(number)
        /// </summary>
        /// <returns>归档值集合</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">要获取的数量.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<IntData> GetIntArchivedValues(int id, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        ///  获取历史库归档值(number)
        /// </summary>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">要获取的数量.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<FloatData> GetFloatArchivedValues(int id, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取历史库归档值(COOR)
        /// </summary>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">要获取的数量.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<CoorData> GetCoorArchivedValues(int id, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取历史库归档值 往回更改查询时间
        /// </summary>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">要获取的数量.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<IntData> GetIntArchivedValuesBackward(int id, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取历史库归档值 往回更改查询时间
        /// </summary>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">要获取的数量.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<FloatData> GetFloatArchivedValuesBackward(int id, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取历史库归档值 往回更改查询时间
        /// </summary>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">要获取的数量.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<CoorData> GetCoorArchivedValuesBackward(int id, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取指定时间范围对指定Tag分批获取的批数
        /// </summary>
        /// <param name="id">Tag ID.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        int GetNumberArchivedValuesInBatches(int id, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取分批查询的下一批值
        /// </summary>
        /// <returns>下一批的值列表.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="batchCount">个数.</param>
        Entity<IntData> GetIntNextArchivedValues(int id, int batchCount);

        /// <summary>
        /// 获取分批查询的下一批值
        /// </summary>
        /// <returns>下一批的值列表.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="batchCount">个数.</param>
        Entity<FloatData> GetFloatNextArchivedValues(int id, int batchCount);

        /// <summary>
        /// 获取指定时间点的（number）值
        /// </summary>
        /// <param name="id">Tag ID.</param>
        /// <param name="datetimes">时间点集合.</param>
        Entity<IntData> GetIntTimedValues(int id, System.DateTime[] datetimes);

        /// <summary>
        /// 获取指定时间点的(number)值
        /// </summary>
        /// <param name="id">Tag ID.</param>
        /// <param name="datetimes">时间点集合.</param>
        Entity<FloatData> GetFloatTimedValues(int id, System.DateTime[] datetimes);

        /// <summary>
        /// 获取指定时间点的(COOR)值
        /// </summary>
        /// <param name="id">Tag ID.</param>
        /// <param name="datetimes">时间点集合.</param>
        Entity<CoorData> GetCoorTimedValues(int id, System.DateTime[] datetimes);

        /// <summary>
        /// 插值法获取指定个数的数据(number)
        /// </summary>
        /// <returns>返回值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">个数.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<IntData> GetIntInterpoValues(int id, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 插值法获取指定个数的数据(number)
        /// </summary>
        /// <returns>返回值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">个数.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<FloatData> GetFloatInterpoValues(int id, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 按指定的时间间隔获取历史库值(number)
        /// </summary>
        /// <returns> 返回值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">个数.</param>
        /// <param name="interval">间隔.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<IntData> GetIntIntervalValues(int id, int count, int interval, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 按指定的时间间隔获取历史库值(number)
        /// </summary>
        /// <returns> 返回值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">个数.</param>
        /// <param name="interval">间隔.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<FloatData> GetFloatIntervalValues(int id, int count, int interval, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取数值型（number）单个值
        /// </summary>
        /// <returns>值.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="dateTime">时间点.</param>
        /// <param name="mode">模式.</param>
        IntData GetIntSingleValue(int id, System.DateTime dateTime, HistorianMode mode);

        /// <summary>
        /// 获取数值型（number）单个值
        /// </summary>
        /// <returns>值.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="dateTime">时间点.</param>
        /// <param name="mode">模式.</param>
        FloatData GetFloatSingleValue(int id, System.DateTime dateTime, HistorianMode mode);

        /// <summary>
        /// 获取数值型（string）单个值
        /// </summary>
        /// <returns>值.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="dateTime">时间点.</param>
        /// <param name="mode">模式.</param>
        StringData GetStringSingleValue(int id, System.DateTime dateTime, HistorianMode mode);

        /// <summary>
        /// 获取单个Tag的BlobData对象
        /// </summary>
        /// <returns>值.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="dateTime">时间点.</param>
        /// <param name="mode">模式.</param>
        BlobData GetBlobSingleValue(int id, System.DateTime dateTime, HistorianMode mode);

        /// <summary>
        /// 获取数值型(COOR)单个值
        /// </summary>
        /// <returns>值.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="dateTime">时间点.</param>
        /// <param name="mode">模式.</param>
        CoorData GetCoorSingleValue(int id, System.DateTime dateTime, HistorianMode mode);

        /// <summary>
        /// 获取某个时段内历史库数据的总和、最大值、最小值、平均值、标准偏差(number)
        /// </summary>
        /// <returns>数值.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        SummaryEntity GetNumberSummary(int id, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取某个时段内历史库数据的总和、最大值、最小值、平均值、标准偏差(number)
        /// </summary>
        /// <returns>数值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">个数.</param>
        /// <param name="interval">间隔.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<SummaryEntity> GetNumberSummaryInBatches(int id, int count, long interval, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取某个时段内历史库数据的总和、最大值、最小值、平均值、标准偏差、速度、趋势（及根据起始时间与最后返回的数据的时间差来计算速度和趋势）(number)
        /// </summary>
        /// <returns>返回 float 数组。 数组元素包括总和、最小值、最大值、平均值、标准偏差、趋势、 速度.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        SummaryEntity GetNumberSummaryEx(int id, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 根据指定的 filtExpression 获取某个时段内历史库数据的 总和、最小值、最大值、平均值、标准偏差、趋势、 速度（及根据起始时间与最后返回的数据的时间差来计算速度和趋势）(number)
        /// </summary>
        /// <returns>返回 float 数组。 数组元素包括总和、最小值、最大值、平均值、标准偏差、趋势、 速度.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="filter">过滤表达式.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        SummaryEntity GetNumberSummaryFiltEx(int id, string filter, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取PLOT值
        /// </summary>
        /// <param name="id">Tag ID.</param>
        /// <param name="interval">间隔.</param>
        /// <param name="count">个数.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<IntData> GetIntPlotValues(int id, int interval, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取PLOT值
        /// </summary>
        /// <param name="id">Tag ID.</param>
        /// <param name="interval">间隔.</param>
        /// <param name="count">个数.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<FloatData> GetFloatPlotValues(int id, int interval, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取多个 Tag 指定时间点的值（数值型）
        /// </summary>
        /// <returns>数值集合.</returns>
        /// <param name="ids">Tag Id 集合.</param>
        /// <param name="mode">模式.</param>
        /// <param name="dateTime">时间点.</param>
        Entity<IntData> GetIntCrossSectionValues(int[] ids, HistorianMode mode, System.DateTime dateTime);

        /// <summary>
        /// 获取多个 Tag 指定时间点的值（数值型）
        /// </summary>
        /// <returns>数值集合.</returns>
        /// <param name="ids">Tag Id 集合.</param>
        /// <param name="mode">模式.</param>
        /// <param name="dateTime">时间点.</param>
        Entity<FloatData> GetFloatCrossSectionValues(int[] ids, HistorianMode mode, System.DateTime dateTime);


        /// <summary>
        /// 历史数据回放
        /// </summary>
        /// <param name="ids">Tag Id 集合.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        /// <param name="interval">间隔.</param>
        /// <param name="callback"> 回调.</param>
        void SubscribePlayback(int[] ids, System.DateTime startTime, System.DateTime endTime, int interval, RTDB.Data.Client.Delegate.GohDataPlayback callback);

        /// <summary>
        /// 停止数据回放
        /// </summary>
        void StopPlayback();

        /// <summary>
        /// 获取数值型(number)历史库归档值(过滤后的)
        /// </summary>
        /// <returns>数值集合.</returns>
        /// <param name="id"> Tag ID.</param>
        /// <param name="filter">过滤表达式.</param>
        /// <param name="count">个数.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<IntData> GetIntArchivedValuesFilt(int id, string filter, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取数值型(number)历史库归档值(过滤后的)
        /// </summary>
        /// <returns>数值集合.</returns>
        /// <param name="id"> Tag ID.</param>
        /// <param name="filter">过滤表达式.</param>
        /// <param name="count">个数.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<FloatData> GetFloatArchivedValuesFilt(int id, string filter, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 指定时间间隔获取数值型(number)历史库归档值(过滤后的)
        /// </summary>
        /// <returns>数值集合.</returns>
        /// <param name="id"> Tag ID.</param>
        /// <param name="filter">过滤表达式.</param>
        /// <param name="interval"> 时间间隔.</param>
        /// <param name="count">个数.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<IntData> GetIntIntervalValuesFilt(int id, string filter, long interval, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 指定时间间隔获取数值型(number)历史库归档值(过滤后的)
        /// </summary>
        /// <returns>数值集合.</returns>
        /// <param name="id"> Tag ID.</param>
        /// <param name="filter">过滤表达式.</param>
        /// <param name="interval"> 时间间隔.</param>
        /// <param name="count">个数.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<FloatData> GetFloatIntervalValuesFilt(int id, string filter, long interval, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取数值型(number)值（插值，过滤后的）
        /// </summary>
        /// <returns>数值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="filter">过滤表达式.</param>
        /// <param name="count">个数.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<IntData> GetIntInterpoValuesFilt(int id, string filter, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取数值型(number)值（插值，过滤后的） 
        /// </summary>
        /// <returns>数值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="filter">过滤表达式.</param>
        /// <param name="count">个数.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<FloatData> GetFloatInterpoValuesFilt(int id, string filter, int count, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取某个时段内历史库数据的总和、最大值、最小值、平均值、标准偏差（经过过滤）(number)
        /// </summary>
        /// <returns> 数值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="filter">过滤表达式.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        SummaryEntity GetNumberSummaryFilt(int id, string filter, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 获取某个时段内历史库数据的总和、最大值、最小值、平均值、标准偏差（经过过滤）(number 分批次)
        /// </summary>
        /// <returns>数值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="filter">过滤表达式.</param>
        /// <param name="count">个数.</param>
        /// <param name="interval">间隔.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<SummaryEntity> GetNumberSummaryFiltInBatches(int id, string filter, int count, long interval, System.DateTime startTime, System.DateTime endTime);


        /// <summary>
        /// 更新或新建指定时间的数值（number）
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="entity">Int Tag实体.</param>
        bool UpdateIntValue(IntData entity);

        /// <summary>
        /// 更新或新建指定时间的数值（number）
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="entity">Float Tag实体.</param>
        bool UpdateFloatValue(FloatData entity);

        /// <summary>
        /// 更新或新建指定时间的数值（COOR）
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="entity">Coor Tag实体.</param>
        bool UpdateCoorValue(CoorData entity);

        /// <summary>
        /// 删除某个时间的数据
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="datetime">时间点.</param>
        bool RemoveValue(int id, System.DateTime datetime);

        /// <summary>
        /// 指定的时间范围内删除 point
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        bool RemoveValues(int id, System.DateTime startTime, System.DateTime endTime);

        /// <summary>
        /// 向历史库写一个单值
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="entity">Int Tag实体.</param>
        bool PutIntSingleValue(IntData entity);

        /// <summary>
        /// 向历史库写一个单值
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="entity">Float Tag实体.</param>
        bool PutFloatSingleValue(FloatData entity);

        /// <summary>
        /// 向历史库写一个单值
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="entity">COOR Tag实体.</param>
        bool PutCoorSingleValue(CoorData entity);

        /// <summary>
        /// 向历史库写一个单值 
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="entity">String Tag实体.</param>
        bool PutStringSingleValue(StringData entity);

        /// <summary>
        /// 向历史库写一个单值
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="entity">Blob Tag实体.</param>
        bool PutBlobSingleValue(BlobData entity);

        /// <summary>
        /// 向历史库写一组 number 值
        /// </summary>
        /// <returns>写入的 point 个数.</returns>
        /// <param name="entities">值列表.</param>
        [System.Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutIntArchivedCollection")]
        int PutIntArchivedValues(Entity<IntData> entities);

        /// <summary>
        /// 向历史库写一组 number 值
        /// </summary>
        /// <returns>写入的 point 个数.</returns>
        /// <param name="entities">值列表.</param>
        [System.Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutFloatArchivedCollection")]
        int PutFloatArchivedValues(Entity<FloatData> entities);

        /// <summary>
        /// 向历史库写一组 COOR 值
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="entities">值列表.</param>
        [System.Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutCoorArchivedCollection")]
        bool PutCoorArchivedValues(Entity<CoorData> entities);


        /// <summary>
        /// 向历史库写一组 BLOB 值
        /// </summary>
        /// <returns>写入的 point 个数.</returns>
        /// <param name="entities">值列表.</param>
        [System.Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutBlobArchivedCollection")]
        int PutBlobArchivedValues(System.Collections.Generic.List<BlobData> entities);

        /// <summary>
        /// 向历史库写一组 STRING 值
        /// </summary>
        /// <returns>写入的 point 个数.</returns>
        /// <param name="entities">值列表.</param>
        [System.Obsolete("当前方法写入错误不能返回错误码等信息，建议使用 PutStringArchivedCollection")]
        int PutStringArchivedValues(System.Collections.Generic.List<StringData> entities);


        /// <summary>
        /// 向历史库写一组 DateTime 值
        /// </summary>
        /// <returns>写入的 point 个数.</returns>
        /// <param name="entities">值列表.</param>
        /// <param name="errorList">写入失败的值列表.</param>
        [System.Obsolete("当前方法太难看了，建议使用 PutDateTimeArchivedCollection")]
        int PutDateTimeArchivedValues(System.Collections.Generic.List<DateTimeData> entities, out System.Collections.Generic.List<DateTimeData> errorList);


        /// <summary>
        /// 刷新缓存
        /// </summary>
        /// <returns>写入的 point 个数.</returns>
        /// <param name="id">Tag ID.</param>
        int FlushArchivedValues(int id);

        /// <summary>
        /// 获取历史库归档值(string)
        /// </summary>
        /// <returns>值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">要获取的数量.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<StringData> GetStringArchiveValues(int id, int count, System.DateTime startTime, System.DateTime endTime);


        /// <summary>
        /// 获取历史库归档值(blob)
        /// </summary>
        /// <returns>值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">要获取的数量.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<BlobData> GetBlobArchiveValues(int id, int count, System.DateTime startTime, System.DateTime endTime);


        /// <summary>
        /// 获取 DateTime 单个值
        /// </summary>
        /// <returns>值.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="time">时间点.</param>
        /// <param name="mode">模式.</param>
        DateTimeData GetDateTimeSingleValue(int id, System.DateTime time, HistorianMode mode);


        /// <summary>
        /// 获取归档 DateTime 值
        /// </summary>
        /// <returns>值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">个数.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        Entity<DateTimeData> GetArchivedDateTimeValues(int id, int count, System.DateTime startTime, System.DateTime endTime);


        /// <summary>
        /// 向历史库写一个单值
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="entity">Datetime Tag实体.</param>
        bool PutDatetimeSingleValues(DateTimeData entity);


        /// <summary>
        /// 获取指定时间的归档值
        /// </summary>
        /// <returns>归档值.</returns>
        /// <param name="id"> Tag ID.</param>
        /// <param name="mode">模式.</param>
        /// <param name="datetime">时间点.</param>
        NamedTypeDataModel GetSingleNamedTypeValue(int id, HistorianMode mode, System.DateTime datetime);

        /// <summary>
        /// 获取指定时间段归档值集合
        /// </summary>
        /// <returns>归档值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        /// <param name="count">个数.</param>
        Entity<NamedTypeDataModel> GetArchivedNamedTypeValue(int id, System.DateTime startTime, System.DateTime endTime, int count);

        /// <summary>
        /// 向历史库写单个值
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="entity">Named type data.</param>
        bool PutSingleNamedTypeValue(NamedTypeDataModel entity);

        /// <summary>
        /// 向历史库写单个值(支持写入实际值)
        /// </summary>
        /// <returns>操作是否成功.</returns>
        /// <param name="namedTypeDatas">Named type datas.</param>
        bool PutSingleNamedTypeByteValue(NamedTypeDataByte namedTypeDatas);

        /// <summary>
        /// 向历史库批量写
        /// </summary>
        /// <returns>写入成功的数据个数.</returns>
        /// <param name="entities">Named type datas.</param>
        /// <param name="errorList">写入失败的数据.</param>
        int PutArchivedNamedTypeValue(System.Collections.Generic.List<NamedTypeDataModel> entities, out System.Collections.Generic.List<NamedTypeDataModel> errorList);

        /// <summary>
        /// 向历史库批量写(支持S直接写入实际值)
        /// </summary>
        /// <returns>写入成功的数据个数.</returns>
        /// <param name="entities">Named type datas list.</param>
        /// <param name="errorList">写入失败的数据.</param>
        int PutArchivedNamedTypeValueByte(System.Collections.Generic.List<NamedTypeDataByte> entities, out System.Collections.Generic.List<NamedTypeDataByte> errorList);

        /// <summary>
        /// 向历史库写一组 number 值(结果带错误信息)
        /// </summary>
        /// <returns>实体返回信息.</returns>
        /// <param name="data">值列表.</param>
        EntityResult<IntData> PutIntArchivedCollection(System.Collections.Generic.List<IntData> data);

        /// <summary>
        /// 向历史库写一组 number 值
        /// </summary>
        /// <returns>实体返回信息.</returns>
        /// <param name="data">值列表.</param>
        EntityResult<FloatData> PutFloatArchivedCollection(System.Collections.Generic.List<FloatData> data);

        /// <summary>
        /// 向历史库写一组 COOR 值(结果带错误信息)
        /// </summary>
        /// <returns>实体返回信息.</returns>
        /// <param name="data">值列表.</param>
        EntityResult<CoorData> PutCoorArchivedCollection(System.Collections.Generic.List<CoorData> data);

        /// <summary>
        /// 向历史库写一组 BLOB 值(结果带错误信息)
        /// </summary>
        /// <returns>实体返回信息.</returns>
        /// <param name="data">值列表.</param>
        EntityResult<BlobData> PutBlobArchivedCollection(System.Collections.Generic.List<BlobData> data);

        /// <summary>
        /// 向历史库写一组 STRING 值(结果带错误信息)
        /// </summary>
        /// <returns>实体返回信息.</returns>
        /// <param name="data">值列表.</param>
        EntityResult<StringData> PutStringArchivedCollection(System.Collections.Generic.List<StringData> data);


        /// <summary>
        /// 向历史库写一组 DateTime 值(结果带错误信息)
        /// </summary>
        /// <returns>实体返回信息.</returns>
        /// <param name="data">值列表.</param>
        EntityResult<DateTimeData> PutDateTimeArchivedCollection(System.Collections.Generic.List<DateTimeData> data);


        /// <summary>
        /// 获取数值型(number)值（插值，double数组）
        /// </summary>
        /// <returns>数值集合.</returns>
        /// <param name="id">Tag ID.</param>
        /// <param name="count">个数.</param>
        /// <param name="startTime">起始时间.</param>
        /// <param name="endTime">结束时间.</param>
        double[] GetFloatInterpoValuesDouble(int id, int count, System.DateTime startTime, System.DateTime endTime);
    }
}
