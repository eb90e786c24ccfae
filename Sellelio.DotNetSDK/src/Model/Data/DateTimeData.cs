/*
 * Holds one sample whose value is itself a DateTime, together with the point id, the sample time,
 * a quality and an unsigned error code. Each property reads and writes its field directly.
 */
using Sellelio.DotNetSDK.Model.Base;
using System;

namespace Sellelio.DotNetSDK.Model.Data
{
  public class DateTimeData
  {
    private int __id;
    private DateTime __time;
    private DateTime __value;
    private Quality __Qualitie;
    private uint __error;

    public int Id
    {
      get { return __id; }
      set { __id = value; }
    }

    public DateTime Time
    {
      get { return __time; }
      set { __time = value; }
    }

    public DateTime Value
    {
      get { return __value; }
      set { __value = value; }
    }

    public Quality Qualitie
    {
      get { return __Qualitie; }
      set { __Qualitie = value; }
    }
    public uint Error
    {
      get { return __error; }
      set { __error = value; }
    }
  }
}
