/*
 * Defines plain data holders for a point's configuration. BasePoint keeps identity, display,
 * limit, compression and archive settings; ScanPoint keeps source and user slots; ClacPoint keeps
 * equation and run settings; FullPoint bundles one of each. MinPoint carries a short form of a
 * point: id, tag, type, table name and a PointTimePoke. PointId wraps a bare id. Every property
 * reads and writes its backing field directly with no checks, so any range or size limit must be
 * kept by the caller or by the code that consumes these objects.
 */
using System;
using System.Runtime.InteropServices;

namespace Sellelio.DotNetSDK.Model.Base
{
  /// <summary>
  /// Holds one point's stored settings. A new instance leaves every string and the Padding array
  /// null and every number at zero until set.
  /// </summary>
  public class BasePoint
  {
    private string _Tag;
    private int _Id;
    /// <summary>
    /// Defaults to the DataType value numbered zero until assigned.
    /// </summary>
    private DataType _DataType;
    private int _TableId;
    private string _Desc;
    private string _Unit;
    /// <summary>
    /// Archive, ShutDown, Step and Compress are byte flags, and the class accepts any of the 256
    /// byte values, not only 0 and 1.
    /// </summary>
    private byte _Archive;
    /// <summary>
    /// Digits is a short, so negative counts can be stored and nothing here limits the value.
    /// </summary>
    private short _Digits;
    private byte _ShutDown;
    /// <summary>
    /// LowLimit and HighLimit are stored independently, so LowLimit can exceed HighLimit. Typical
    /// is likewise not checked against either limit.
    /// </summary>
    private float _LowLimit;
    private float _HighLimit;
    private byte _Step;
    private float _Typical;
    private byte _Compress;
    /// <summary>
    /// Compdev and CompdevPercent, like Excdev and ExcdevPercent, are held side by side as an
    /// absolute value and a percentage. Neither is derived from the other here.
    /// </summary>
    private float _Compdev;
    private float _CompdevPercent;
    /// <summary>
    /// The time bounds are plain ints with no unit or ordering check, so CompTimeMin may be set
    /// above CompTimeMax, and ExcTimeMin above ExcTimeMax.
    /// </summary>
    private int _CompTimeMax;
    private int _CompTimeMin;
    private float _Excdev;
    private float _ExcdevPercent;
    private int _ExcTimeMax;
    private int _ExcTimeMin;
    /// <summary>
    /// Classof is unsigned, so it ranges from 0 to 4294967295.
    /// </summary>
    private uint _Classof;
    /// <summary>
    /// ChangeDate and CreateDate are stored as ints, not DateTime, so any conversion to a calendar
    /// time must be done by the caller.
    /// </summary>
    private int _ChangeDate;
    private string _Changer;
    private int _CreateDate;
    private string _Creator;
    private short _Mirror;
    /// <summary>
    /// MicroSecond is a short, so it holds at most 32767.
    /// </summary>
    private short _MicroSecond;
    /// <summary>
    /// ScanIndex, CalcIndex and AlarmIndex are separate int ids. Nothing links them to the
    /// ScanPoint or ClacPoint objects that FullPoint holds.
    /// </summary>
    private int _ScanIndex;
    private int _CalcIndex;
    private int _AlarmIndex;
    /// <summary>
    /// TableDotTag is its own string, not built from TableId and Tag. If only one side is updated,
    /// it can disagree with them.
    /// </summary>
    private string _TableDotTag;
    /// <summary>
    /// Padding is stored and returned as the same array reference, so a change made through any
    /// holder of that array is seen by all of them.
    /// </summary>
    private byte[] _padding;

    /// <summary>
    /// 点名
    /// Size: 255
    /// </summary>
    public string Tag
    {
      get
      {
        return this._Tag;
      }
      set
      {
        // Stores the string as passed, including null or text longer than the noted size of 255;
        // nothing here trims or checks it.
        this._Tag = value;
      }
    }

    /// <summary>
    /// 惟一标识
    /// </summary>
    public int Id
    {
      get
      {
        return this._Id;
      }
      set
      {
        this._Id = value;
      }
    }

    /// <summary>
    /// 数据类型
    /// </summary>
    public DataType DataType
    {
      get
      {
        return this._DataType;
      }
      set
      {
        this._DataType = value;
      }
    }

    /// <summary>
    /// 表标识
    /// </summary>
    public int TableId
    {
      get
      {
        return this._TableId;
      }
      set
      {
        this._TableId = value;
      }
    }

    /// <summary>
    /// 描述
    /// Size: 80
    /// </summary>
    public string Desc
    {
      get
      {
        return this._Desc;
      }
      set
      {
        this._Desc = value;
      }
    }

    /// <summary>
    /// 单位
    /// Size: 10
    /// </summary>
    public string Unit
    {
      get
      {
        return this._Unit;
      }
      set
      {
        this._Unit = value;
      }
    }

    /// <summary>
    /// 压缩状态
    /// </summary>
    public byte Archive
    {
      get
      {
        return this._Archive;
      }
      set
      {
        this._Archive = value;
      }
    }

    /// <summary>
    /// 显示小数点后位数
    /// </summary>
    public short Digits
    {
      get
      {
        return this._Digits;
      }
      set
      {
        this._Digits = value;
      }
    }

    /// <summary>
    /// 是否关闭报警
    /// </summary>
    public byte ShutDown
    {
      get
      {
        return this._ShutDown;
      }
      set
      {
        this._ShutDown = value;
      }
    }

    /// <summary>
    /// 下限
    /// </summary>
    public float LowLimit
    {
      get
      {
        return this._LowLimit;
      }
      set
      {
        this._LowLimit = value;
      }
    }

    /// <summary>
    /// 上限
    /// </summary>
    public float HighLimit
    {
      get
      {
        return this._HighLimit;
      }
      set
      {
        this._HighLimit = value;
      }
    }

    /// <summary>
    /// 显示为台阶形
    /// </summary>
    public byte Step
    {
      get
      {
        return this._Step;
      }
      set
      {
        this._Step = value;
      }
    }

    /// <summary>
    /// 典型值
    /// </summary>
    public float Typical
    {
      get
      {
        return this._Typical;
      }
      set
      {
        this._Typical = value;
      }
    }

    /// <summary>
    /// 压缩开关
    /// </summary>
    public byte Compress
    {
      get
      {
        return this._Compress;
      }
      set
      {
        this._Compress = value;
      }
    }

    /// <summary>
    /// 压缩精度
    /// </summary>
    public float Compdev
    {
      get
      {
        return this._Compdev;
      }
      set
      {
        this._Compdev = value;
      }
    }

    /// <summary>
    /// 压缩精度百分比系数
    /// </summary>
    public float CompdevPercent
    {
      get
      {
        return this._CompdevPercent;
      }
      set
      {
        this._CompdevPercent = value;
      }
    }

    /// <summary>
    /// 强制压缩最大时间
    /// </summary>
    public int CompTimeMax
    {
      get
      {
        return this._CompTimeMax;
      }
      set
      {
        this._CompTimeMax = value;
      }
    }

    /// <summary>
    /// 压缩最小时间
    /// </summary>
    public int CompTimeMin
    {
      get
      {
        return this._CompTimeMin;
      }
      set
      {
        this._CompTimeMin = value;
      }
    }

    /// <summary>
    /// 死区精度
    /// </summary>
    public float Excdev
    {
      get
      {
        return this._Excdev;
      }
      set
      {
        this._Excdev = value;
      }
    }

    /// <summary>
    /// 死区精度百分比系数
    /// </summary>
    public float ExcdevPercent
    {
      get
      {
        return this._ExcdevPercent;
      }
      set
      {
        this._ExcdevPercent = value;
      }
    }

    /// <summary>
    /// 强制存档最大时间
    /// </summary>
    public int ExcTimeMax
    {
      get
      {
        return this._ExcTimeMax;
      }
      set
      {
        this._ExcTimeMax = value;
      }
    }

    /// <summary>
    /// 存档最小时间
    /// </summary>
    public int ExcTimeMin
    {
      get
      {
        return this._ExcTimeMin;
      }
      set
      {
        this._ExcTimeMin = value;
      }
    }

    /// <summary>
    /// 过滤值
    /// </summary>
    public uint Classof
    {
      get
      {
        return this._Classof;
      }
      set
      {
        this._Classof = value;
      }
    }

    /// <summary>
    /// 修改时间
    /// </summary>
    public int ChangeDate
    {
      get
      {
        return this._ChangeDate;
      }
      set
      {
        this._ChangeDate = value;
      }
    }

    /// <summary>
    /// 修改者
    /// Size: 32
    /// </summary>
    public string Changer
    {
      get
      {
        return this._Changer;
      }
      set
      {
        this._Changer = value;
      }
    }

    /// <summary>
    /// 创建时间
    /// </summary>
    public int CreateDate
    {
      get
      {
        return this._CreateDate;
      }
      set
      {
        this._CreateDate = value;
      }
    }

    /// <summary>
    /// 创建者
    /// Size: 32
    /// </summary>
    public string Creator
    {
      get
      {
        return this._Creator;
      }
      set
      {
        this._Creator = value;
      }
    }

    /// <summary>
    /// 本地热备镜像
    /// </summary>
    public short Mirror
    {
      get
      {
        return this._Mirror;
      }
      set
      {
        this._Mirror = value;
      }
    }

    public short MicroSecond
    {
      get
      {
        return this._MicroSecond;
      }
      set
      {
        this._MicroSecond = value;
      }
    }

    /// <summary>
    /// 扫描ID
    /// </summary>
    public int ScanIndex
    {
      get
      {
        return this._ScanIndex;
      }
      set
      {
        this._ScanIndex = value;
      }
    }

    /// <summary>
    /// 计算Id
    /// </summary>
    public int CalcIndex
    {
      get
      {
        return this._CalcIndex;
      }
      set
      {
        this._CalcIndex = value;
      }
    }

    /// <summary>
    /// 报警Id
    /// </summary>
    public int AlarmIndex
    {
      get
      {
        return this._AlarmIndex;
      }
      set
      {
        this._AlarmIndex = value;
      }
    }

    public string TableDotTag
    {
      get
      {
        return this._TableDotTag;
      }
      set
      {
        this._TableDotTag = value;
      }
    }
    public byte[] Padding
    {
      get
      {
        return this._padding;
      }
      set
      {
        this._padding = value;
      }
    }
  }

  /// <summary>
  /// Names a point in short form: its id, tag, data type and table name, plus a PointTimePoke
  /// reference that stays null until assigned.
  /// </summary>
  public class MinPoint
  {
    private int _PointId;
    private string _Tag;
    private DataType _Type;
    private string _TableName;
    private PointTimePoke _TimePoke;

    public int PointId
    {
      get
      {
        return this._PointId;
      }
      set
      {
        this._PointId = value;
      }
    }

    public string Tag
    {
      get
      {
        return this._Tag;
      }
      set
      {
        this._Tag = value;
      }
    }

    public DataType Type
    {
      get
      {
        return this._Type;
      }
      set
      {
        this._Type = value;
      }
    }

    public string TableName
    {
      get
      {
        return this._TableName;
      }
      set
      {
        this._TableName = value;
      }
    }

    public PointTimePoke TimePoke
    {
      get
      {
        return this._TimePoke;
      }
      set
      {
        this._TimePoke = value;
      }
    }
  }

  /// <summary>
  /// Holds a point's equation settings. Its Id is separate from BasePoint.Id, and nothing here
  /// keeps the two equal.
  /// </summary>
  public class ClacPoint
  {
    private int _Id;
    private string _Equation;
    private byte _Trigger;
    /// <summary>
    /// Trigger and Timecopy are bytes, so any value from 0 to 255 is accepted.
    /// </summary>
    private byte _Timecopy;
    /// <summary>
    /// Period is an int with no unit or lower bound enforced, so zero or negative values are stored
    /// as given.
    /// </summary>
    private int _Period;

    public int Id
    {
      get
      {
        return this._Id;
      }
      set
      {
        this._Id = value;
      }
    }

    /// <summary>
    /// 公式
    /// </summary>
    public string Equation
    {
      get
      {
        return this._Equation;
      }
      set
      {
        this._Equation = value;
      }
    }

    /// <summary>
    /// 触发方式
    /// </summary>
    public byte Trigger
    {
      get
      {
        return this._Trigger;
      }
      set
      {
        this._Trigger = value;
      }
    }

    public byte Timecopy
    {
      get
      {
        return this._Timecopy;
      }
      set
      {
        this._Timecopy = value;
      }
    }

    /// <summary>
    /// 执行周期
    /// </summary>
    public int Period
    {
      get
      {
        return this._Period;
      }
      set
      {
        this._Period = value;
      }
    }
  }

  /// <summary>
  /// Bundles the base, scan and equation settings of one point so they can travel together.
  /// </summary>
  public class FullPoint
  {
    private BasePoint _BasePoint;
    private ScanPoint _ScanPoint;
    private ClacPoint _ClacPoint;

    /// <summary>
    /// Creates all three parts up front, so a fresh FullPoint can be filled through its properties
    /// without null checks. The setters still let a part be replaced by null later.
    /// </summary>
    public FullPoint()
    {
      this.BasePoint = new BasePoint();
      // The ScanPoint constructor in turn allocates UserInts with two slots.
      this.ScanPoint = new ScanPoint();
      this.ClacPoint = new ClacPoint();
    }

    public BasePoint BasePoint
    {
      get
      {
        return this._BasePoint;
      }
      set
      {
        this._BasePoint = value;
      }
    }

    public ScanPoint ScanPoint
    {
      get
      {
        return this._ScanPoint;
      }
      set
      {
        this._ScanPoint = value;
      }
    }

    public ClacPoint ClacPoint
    {
      get
      {
        return this._ClacPoint;
      }
      set
      {
        this._ClacPoint = value;
      }
    }
  }

  /// <summary>
  /// Holds a point's scan settings and its user-defined integer and real slots.
  /// </summary>
  public class ScanPoint
  {
    private int _Id;
    private string _Source;
    private byte _Scan;
    private string _Instrument;
    /// <summary>
    /// The arrays are held by reference: a set replaces the whole array, and a get exposes the live
    /// one, so writing UserInts[0] changes this object.
    /// </summary>
    private int[] _Locations;
    private int[] _UserInts;
    private float[] _UserReals;
    private byte[] _padding;

    /// <summary>
    /// Only UserInts is allocated, with length 2; Locations, UserReals and Padding stay null and
    /// must be assigned before indexing. For example, new ScanPoint().UserInts is {0, 0} while
    /// UserReals is null.
    /// </summary>
    public ScanPoint()
    {
      this.UserInts = new int[2];
    }

    public int Id
    {
      get
      {
        return this._Id;
      }
      set
      {
        this._Id = value;
      }
    }

    /// <summary>
    /// 源
    /// </summary>
    public string Source
    {
      get
      {
        return this._Source;
      }
      set
      {
        this._Source = value;
      }
    }

    /// <summary>
    /// 扫描
    /// </summary>
    public byte Scan
    {
      get
      {
        return this._Scan;
      }
      set
      {
        this._Scan = value;
      }
    }

    /// <summary>
    /// 仪器类型
    /// </summary>
    public string Instrument
    {
      get
      {
        return this._Instrument;
      }
      set
      {
        this._Instrument = value;
      }
    }

    public int[] Locations
    {
      get
      {
        return this._Locations;
      }
      set
      {
        this._Locations = value;
      }
    }

    public int[] UserInts
    {
      get
      {
        return this._UserInts;
      }
      set
      {
        this._UserInts = value;
      }
    }

    public float[] UserReals
    {
      get
      {
        return this._UserReals;
      }
      set
      {
        this._UserReals = value;
      }
    }

    public byte[] Padding
    {
      get
      {
        return this._padding;
      }
      set
      {
        this._padding = value;
      }
    }
  }

  /// <summary>
  /// Wraps a single int id, which defaults to zero.
  /// </summary>
  public class PointId
  {
    private int __ID;

    public int ID
    {
      get { return __ID; }
      set { __ID = value; }
    }
  }
}
