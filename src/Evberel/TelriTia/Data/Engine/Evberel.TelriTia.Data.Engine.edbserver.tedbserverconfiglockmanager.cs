/*
 * Supplies the server's lock manager for configuration objects, which keeps its session lock slot
 * in a field and finds a slot by probing numbered slots through the inherited SessionLock. The
 * nested ss class acts as a factory: its shared instance apf creates managers through xg. Both
 * static constructors run other class constructors first, so that those types are initialized
 * before use.
 */
namespace Evberel.TelriTia.Data.Engine
{
  #region Using directives.
  using System;
  using Borland.Delphi;
  using Evberel.TelriTia.Data.Engine.Units;
  using System.Security;
  #endregion

  #region TEDBServerConfigLockManager
  ///<summary>
  ///TEDBServerConfigLockManager objects manage locking and unlocking of
  ///configuration objects for the server.
  ///</summary>
  [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbserver")]
  public class TEDBServerConfigLockManager : TEDBConfigLockManager
  {
    #region ss
    ///<summary>
    ///Class metaclass for TEDBServerConfigLockManager
    ///</summary>
    [System.CLSCompliant(false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ss : Evberel.TelriTia.Data.Engine.TEDBConfigLockManager.nr
    {
      #region Constructors.
      public ss() : base()
      {
        // Records which concrete type this metaclass describes, and links it to the parent
        // metaclass akf.
        FInstanceTypeHandle = (typeof(TEDBServerConfigLockManager)).TypeHandle;
        FClassParent = Evberel.TelriTia.Data.Engine.TEDBConfigLockManager.nr.akf;
      }
      #endregion Constructors.

      #region Static Constructors.
      static ss()
      {
        // Creates the single shared metaclass instance before the manager's own class constructor
        // is triggered.
        apf = new Evberel.TelriTia.Data.Engine.TEDBServerConfigLockManager.ss();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBServerConfigLockManager).TypeHandle);
      }
      #endregion Static Constructors.

      #region Methods.
      /// <summary>
      /// Factory method that returns a new manager built from the three given collaborators, typed
      /// as object.
      /// </summary>
      public override System.Object xg(Evberel.TelriTia.Data.Engine.TEDBLockableConfigObject ConfigObjectToManage, Evberel.TelriTia.Data.Engine.TEDBFileManager FileManagerToUse, Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager SessionManagerToUse)
      {
        object Result = null;
        Result = new TEDBServerConfigLockManager(ConfigObjectToManage,FileManagerToUse,SessionManagerToUse);
        return Result;
      }
      #endregion Methods.
      public static TEDBServerConfigLockManager.ss apf;
    }
    #endregion ss
    #region Declarations.
    /// <summary>
    /// Slot chosen by FindSessionLockSlot; it is read and written only through the two accessors
    /// below.
    /// </summary>
    internal int FSessionLockSlot;
    #endregion Declarations

    #region Constructors.
    public TEDBServerConfigLockManager(Evberel.TelriTia.Data.Engine.TEDBLockableConfigObject ConfigObjectToManage, Evberel.TelriTia.Data.Engine.TEDBFileManager FileManagerToUse, Evberel.TelriTia.Data.Engine.TEDBLocalSessionManager SessionManagerToUse) : base(ConfigObjectToManage,FileManagerToUse,SessionManagerToUse)
    {
    }
    #endregion Constructors.

    #region Static Constructors.
    static TEDBServerConfigLockManager()
    {
      // Forces initialization of the edbserver unit before this class is used.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbserver).TypeHandle);
    }
    #endregion Static Constructors.

    #region Methods.
    #region GetSessionLockSlot
    protected internal override int GetSessionLockSlot()
    {
      int Result = 0;
      Result = FSessionLockSlot;
      return Result;
    }
    #endregion GetSessionLockSlot

    #region SetSessionLockSlot
    protected internal override void SetSessionLockSlot(int Value)
    {
      FSessionLockSlot = Value;
    }
    #endregion SetSessionLockSlot

    #region MaxSessionCount
    /// <summary>
    /// Fixed upper bound used by FindSessionLockSlot and passed to MaxSessionError in the reverse
    /// search.
    /// </summary>
    protected internal override int MaxSessionCount()
    {
      int Result = 0;
      Result = 4098;
      return Result;
    }
    #endregion MaxSessionCount

    #region FindSessionLockSlot
    protected internal override void FindSessionLockSlot()
    {
      int i = 0;
      if ( !ReverseLockSlot )
      {
        int Ending = 0;
        // Caps the forward search at the licensed count, or at MaxSessionCount() - 2 = 4096,
        // whichever is lower. For example, 10 licensed sessions give Ending = 10.
        Ending = Evberel.TelriTia.Data.Engine.Units.edbmath.Min(LicensedSessionCount, MaxSessionCount() - 2);
        if ( (Ending > 0) )
        {
          // Probes slots 1, 2, 3 and so on until SessionLock succeeds. When slot Ending also
          // fails, MaxSessionError(Ending) is called.
          for ( i = 1; !SessionLock(i); i ++ ) 
          {
            if ( i == Ending )
            {
              MaxSessionError(Ending);
            }
          }
          SessionLockSlot = i;
        }
        else
        {
          // A licensed count of zero or less leaves no slot to try.
          MaxSessionError(Ending);
        }
      }
      else
      {
        // The reverse search starts at Min(4098, 4096) = 4096 and counts down toward slot 1.
        for ( i = Evberel.TelriTia.Data.Engine.Units.edbmath.Min(MaxSessionCount(), 4096); !SessionLock(i); i -- ) 
        {
          if ( i == 1 )
          {
            // Reports the error using MaxSessionCount() rather than the 4096 starting point.
            MaxSessionError(MaxSessionCount());
          }
        }
        SessionLockSlot = i;
      }
    }
    #endregion FindSessionLockSlot

    #endregion Methods.
  }
  #endregion TEDBServerConfigLockManager
}
