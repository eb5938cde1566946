/*
 * Runs the trade waste samples modal screen for one account service. InitView stores the account
 * service key, loads the account service and opens the page, and InitialLoad then fills the sample
 * collection with both date bounds at their null default. The add, update, delete and refresh
 * handlers read the samples grid's GridState, build or load one trade waste sample component for
 * the affected row, persist it, and reload the collection. The shared components are created in
 * SetDefaultValues and later fetched from CompList by id, so SetDefaultValues must run before
 * InitView or any handler. Row values reach a sample through RecordTradeWasteSample, which
 * resolves the sample type code to a trade waste field and to the account's effective TW field;
 * lookup failures appear to the user through DisplayMessage.
 */
using System;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;


namespace Welririx.Billing
{
	/// <summary>
	/// The workflow of Trade Waste sample screen is managed by the TradeWasteSamples Applet
	/// </summary>
	public class TradeWasteSampleApplet : Welririx.UI.Web.ChildVisualApplet
    {
#region Constants

        /// <summary>Component Constant Holder</summary>
        public struct AppletResultCodes
        {
            /// <summary>(100) Component operation did not return a successful result</summary>
            public const long NOTAResultFailure = 100;

            /// <summary>(0) Component is NULL</summary>
            public static long NULLComponent = 0;

            /// <summary>(1) Operation failed</summary>
            public static long FAILEDOperation = 1;

            /// <summary>(2) GridState is NULL</summary>
            public static long NULLGridState = 2;

            /// <summary>(3) Control not found</summary>
            public static long NOTFOUNDControl = 3;

        }

		/// <summary>
		/// Control ids read with GetControlValue. The two date boxes are looked up through
		/// GetDecoratedName, while the grid is read by its bare id and decorated only when it
		/// becomes a validation-message target.
		/// </summary>
		private const string _PAGENAME		= "TradeWasteSamples.aspx";
		private const string _ENTRYDATEFROMEDITBOX			= "ebEntryDateFrom";
        private const string _ENTRYDATETOEDITBOX   			= "ebEntryDateTo";
        private const string _SAMPLEGRID      				= "gdSamples";
        /// <summary>
        /// State key under which InitView saves the account service key and CleanUpStateSettings
        /// removes it.
        /// </summary>
        private const string _SVACCOUNTSERVICEKEY			= "AccountServiceKey";
        #endregion
        #region Monikers, object keys and other constants

        /// <summary>
        /// Monikers handed to NewComponent; each call yields a new component for the current user.
        /// </summary>
        private const string _TRADEWASTESAMPLEMONIKER					= "Welririx.Billing.TradeWasteSample";
        private const string _TRADEWASTESAMPLECOLLECTIONMONIKER		= "Welririx.Billing.TradeWasteSampleCollection";
        private const string _ACCOUNTSERVICEMONIKER						= "Welririx.Billing.AccountService";

        /// <summary>
        /// Ids under which SetDefaultValues registers the shared components; every later
        /// CompList.GetByID lookup uses these same ids.
        /// </summary>
        private const string _ACCOUNTSERVICE							= "AccountService";
        private const string _TRADEWASTESAMPLECOLLECTION               = "TradeWasteSampleCollection";
		#endregion

		
        #region Overridden methods
        /// <summary>
        /// Gets dll qualified Page name
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                // For example, a PagePath of "Billing" gives "Billing/TradeWasteSamples.aspx",
                // which InitView opens in the modal window.
                return base.PagePath + "/" + _PAGENAME;
            }
        }

    /// <summary>
    /// Clean up the state
    /// </summary>
    protected override void CleanUpStateSettings()
    {
        // Base state is cleared first, and then this applet's own key.
        base.CleanUpStateSettings();
        base.ClearStateValue(_SVACCOUNTSERVICEKEY);
    }

    /// <summary>
    /// Sets the Default Values on the Applet and the Components used
    /// </summary>
    /// <returns>SUCCESS or FAILURE with appropriate messages(Result)</returns>
    protected override Result SetDefaultValues()
    {
      Result r = Result.Success;


      #region 1. Base component initialization
      // Component creation below runs only if the base defaults succeeded.
      r += base.SetDefaultValues();
      #endregion

      #region 2. Add the Components needed to operate with this Applet

      if( r.IsSuccess )
      {
          IAccountService AccServc = NewComponent( _ACCOUNTSERVICEMONIKER, CurrentUser ) as IAccountService;
          if( AccServc != null )
          {
              // Later methods find this component only through CompList; without it they add a
              // NULLComponent error or skip their work.
              CompList.Add( AccServc, _ACCOUNTSERVICE );
          }
          else
          {
            r += new Result( this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
                "Unable to create AccountService object in SetDefaultValues()" );
          }
          
          // A failed creation here adds no error; the gap appears later when
          // LoadTradeWasteDataTable reports FAILEDOperation.
          ITradeWasteSampleCollection TWSampleColl= NewComponent( _TRADEWASTESAMPLECOLLECTIONMONIKER, CurrentUser ) as ITradeWasteSampleCollection;
          if( TWSampleColl != null )
          {
              CompList.Add( TWSampleColl, _TRADEWASTESAMPLECOLLECTION );
          }
      }
      #endregion
      return r;
    }
        #endregion
       

	#region Initial Load screen
    /// <summary>
    /// Initialize the view with the account service key
    /// </summary>
    public override Result InitView( object p_objAccountServiceKey )
    {
        Result r = Result.Success;
        
        // The raw key goes into state before the component load, so it is kept even if the load
        // fails.
        SaveStateValue( _SVACCOUNTSERVICEKEY, p_objAccountServiceKey );
        

      IAccountService Acctsrv = CompList.GetByID( _ACCOUNTSERVICE ) as IAccountService;
      if( Acctsrv != null )
      {
        // The key must be set before LoadByKey, which reads the record for that key.
        Acctsrv.AccountServiceKey = Converter.CastToInt( p_objAccountServiceKey );
        r += Acctsrv.LoadByKey();
      }
      else
      {
        r += new Result( this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
          "Unable to retrieve AccountService object in InitView()" );
      }

      if( r.IsSuccess )
      {
        // The modal window opens only when the account service loaded; the two numbers are its
        // size arguments.
        r += OpenModalWindow( PageUrl, 716, 636, "Trade Waste Samples" );
      }

        return r;

    }
        
    protected override Result InitialLoad()
    {
        Result r = Result.Success;

        r += base.InitialLoad();

        if (r.IsSuccess)
        {
            // Both bounds at the null default; RefereshGrid treats this same default as "no bound"
            // when checking date order.
            r += LoadTradeWasteDataTable(NullDefault.DateTimeDefault, NullDefault.DateTimeDefault);
        }
        
        return r;
    }
    #endregion

    #region Events
   

    public Result OnClickRefereshGrid()
    {
        Result r = Result.Success;

        r += RefereshGrid();
        return r;
    }

    public Result OnUpdateTradeWasteSample()
    {
        Result r = Result.Success;

        // The grid is refreshed only after the update succeeds, so it reloads with the stored
        // values.
        r += UpdateTradeWasteSample();

        if (r.IsSuccess)
        {
            r += RefereshGrid();
        }
        return r;
    }

    public Result OnAddTradeWasteSample()
    {
        Result r = Result.Success;
        // When page validation fails, nothing is added and the result stays Success.
        if (ValidatePageControls())
        {
            r += AddTradeWasteSample();

            if (r.IsSuccess)
            {
                // This reload runs after the filtered refresh already done inside
                // AddTradeWasteSample, and it loads with both bounds at the null default.
                r += LoadTradeWasteDataTable(NullDefault.DateTimeDefault, NullDefault.DateTimeDefault);
            }
        }
        return r;
    }

    public Result OnDeleteTradeWasteSample()
    {
        Result r = Result.Success;
        // Only the first entry of DeletedKeys is handled per call.
        GridState grSample = GetControlValue(_SAMPLEGRID) as GridState;
        if (grSample != null)
        {
            if (grSample.DeletedKeys.Count > 0)
            {
                int iSampleKey = Converter.CastToInt(grSample.DeletedKeys[0]);
                // A null row with false selects the delete path in LoadTradeWasteSample.
                r += LoadTradeWasteSample(null, false, iSampleKey);
            }
        }
        else
        {
            r += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error,
            "Error in method OnDeleteTradeWasteSample.");
        }

        
       
        // With no deleted keys, r is still Success and the grid is simply refreshed.
        if (r.IsSuccess)
        {
            r += RefereshGrid();
        }
        else
        {
            r += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error,
            "Error in method Delete Method.");
        }

        return r;
    }
    

    public Result OnClickSampleType()
    {
        Result r = Result.Success;
       
        // Without the account service, no child applet opens and Success is returned.
        IAccountService Acctsrv = CompList.GetByID(_ACCOUNTSERVICE) as IAccountService;
        if (Acctsrv != null)
        { 
            // The account service key is passed to the child applet, and OnCloseSampleType
            // receives what it returns when closed.
            r += CallChildApplet("Welririx.Billing.TradeWasteFieldTradeWasteTypeApplet",
                                 new EventDelegate(OnCloseSampleType),
                                 Acctsrv.AccountServiceKey);
        }
        return r;
    }


    //handler to be called when the invoked child applet is closed


    public Result OnCloseSampleType(params object[] p_objWasteType)
    {
        Result r = Result.Success;

        // With no returned values, nothing is written back.
        if( p_objWasteType.Length > 0 )
        {
            GridState grSample = GetControlValue(_SAMPLEGRID) as GridState;
            if (grSample != null)
            {
                // The first returned value, as a string, is set on the control that raised the
                // current event, and only while the grid state can be read.
                r += Page.AddCommand(new CmdSetControlValue(VContext.SourceID, Converter.CastToString(p_objWasteType[0])));
            }
        }

        return r;
    }
    #endregion

    #region Methods

    public Result RefereshGrid()
    {
        Result r = Result.Success;

        // Each date box value is turned into a string and then parsed with Convert.ToDateTime.
        DateTime dtFrom = Convert.ToDateTime(GetControlValue(GetDecoratedName (_ENTRYDATEFROMEDITBOX)).ToString());
        DateTime dtTo	= Convert.ToDateTime(GetControlValue(GetDecoratedName(_ENTRYDATETOEDITBOX)).ToString());
            
        // The order check applies only when both dates are set. If "from" is later than "to", a
        // validation message goes on the "to" box and nothing reloads. If either date is the
        // default, loading goes ahead.
        if (dtTo < dtFrom && dtFrom != NullDefault.DateTimeDefault && dtTo != NullDefault.DateTimeDefault)
        {
            r += DisplayMessage("OnRefreshDateValidation", GetDecoratedName(_ENTRYDATETOEDITBOX), null);
        }
        else
        {
            r += LoadTradeWasteDataTable(dtFrom, dtTo);

            if (r.IsSuccess)
            {
                GridState grSample = GetControlValue(_SAMPLEGRID) as GridState;
                if (grSample != null)
                {
                    // The grid is redrawn from the freshly loaded collection only after that load
                    // succeeds.
                    r = grSample.Refresh(true);
                }
            }
       }
        return r;
    }

    private Result AddTradeWasteSample()
    {
 
      Result r = Result.Success;

      GridState grSample = GetControlValue(_SAMPLEGRID) as GridState;
      if( grSample != null )
      {
        // Only the first added row is saved per call; with none, the result stays Success.
        if( grSample.AddedRows.Count > 0 )
        {
            r += AddSample(grSample.AddedRows[0]);
            if (r.IsSuccess)
            {
                r += RefereshGrid();
            }
        }
      }
      else
      {
        r += new Result( this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error,
          "Error in method in AddTradeWasteSample()" );
      }
      return r;
    }

    private Result AddSample( GridState.GridRow p_grSample )
    {
      Result r = Result.Success;
     
      // A new sample component is filled from the row, and AddTradeWasteSample persists it only if
      // that mapping succeeded.
      ITradeWasteSample objSample = NewComponent( _TRADEWASTESAMPLEMONIKER, CurrentUser ) as ITradeWasteSample;
      if( objSample != null )
      {
          r += RecordTradeWasteSample(ref objSample, p_grSample);

          if (r.IsSuccess)
          {
              r += objSample.AddTradeWasteSample();
          }
      }
      else
      {
        r += new Result( this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
          "Unable to retrieve Account Trade Waste Sample component in AddSample()" );
      }

      return r;
    }

    private Result UpdateTradeWasteSample()
    {
       
        Result r = Result.Success;
        GridState grSample = GetControlValue(_SAMPLEGRID) as GridState;
        
        if (grSample != null)
        {
            if (grSample.UpdatedRows.Count > 0)
            {
                // The record key comes from the gcPrimaryKey cell of the first updated row.
                int iSampleKey = Converter.CastToInt(grSample.UpdatedRows[0].Cells["gcPrimaryKey"].Value);
                r += LoadTradeWasteSample(grSample.UpdatedRows[0], true, iSampleKey);
            }
        }
        else
        {
            r += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error,
              "Error in method in UpdateTradeWasteSample()");
        }
        return r;
    }
    

    private Result LoadTradeWasteSample(GridState.GridRow p_grSample, bool p_bIsUpdate, int p_nSampleKey)
    {
      
        Result r = Result.Success;

        // A new component is loaded by key, so an update writes row values over the stored record
        // and a delete acts on the stored record.
        ITradeWasteSample objSample = NewComponent( _TRADEWASTESAMPLEMONIKER, CurrentUser ) as ITradeWasteSample;
        if( objSample != null )
        {
            objSample.TradeWasteSampleKey = p_nSampleKey;
            r += objSample.LoadByKey();
            if (r.IsSuccess)
            {
                if (p_bIsUpdate)
                {
                    r += UpdateSample(p_grSample, objSample);
                }
                else
                {
                    r += DeleteSample(objSample);
                }

                // For this one result code the whole result is replaced, so r then reflects only
                // whether the page-level message was shown.
                if (r.Code == 9103997L)
                {
                    r = DisplayMessage("OnEditRecordWithlineItem", NullDefault.StringDefault, null);
                }
            }
            else
            {
                // Load failures end here without touching the record.
                r += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error,
                    "Unable to load Trade Waste Sample component in UpdateTradeWasteSample()");
            }
        }
        else
        {
          r += new Result( this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
            "Unable to retrieve Account Trade Waste Sample component in UpdateTradeWasteSample()" );
        }
        return r;
  
    }

    private Result UpdateSample(GridState.GridRow p_grSample, ITradeWasteSample p_objTradeWasteSample)
    {
        Result r = Result.Success;
      
        // Mapping runs first, so an unresolved sample type or TW field stops the update before
        // anything is written.
        r += RecordTradeWasteSample(ref p_objTradeWasteSample, p_grSample);
        if (r.IsSuccess)
        {
            r += p_objTradeWasteSample.UpdateTradeWasteSample();
        }
        

        return r;
    }

    /// <summary>
    /// Before deleting, the effective account TW field is looked up again for the sample's type
    /// code and stored entry date.
    /// </summary>
    private Result DeleteSample(ITradeWasteSample p_tradeWasteSample)
    {
        Result r = Result.Success;
        int nTWFieldKey = NullDefault.IntDefault;
        string sSampleType =p_tradeWasteSample.TradeWasteField.TradeWasteType.Code;
        IAccountTWField objAccountTWField = NewComponent("Welririx.Billing.AccountTWField", CurrentUser) as IAccountTWField;
        if (objAccountTWField != null)
        {

            IAccountService Acctsrv = CompList.GetByID(_ACCOUNTSERVICE) as IAccountService;
            if (Acctsrv != null)
            {
                r += GetAccountTWField(Acctsrv.AccountServiceKey, sSampleType, out nTWFieldKey, p_tradeWasteSample.EntryDate);
                if (r.IsSuccess)
                {

                    // Example: if the sample links TW field 5 but the effective one is 7, the link
                    // is set to 7 and loaded before DeleteTradeWasteSample runs.
                    if (p_tradeWasteSample.AccountTWField.AccountTWFieldKey != nTWFieldKey)
                    {
                        p_tradeWasteSample.AccountTWField.AccountTWFieldKey = nTWFieldKey;
                        r += p_tradeWasteSample.AccountTWField.LoadByKey();
                    }
                    r += p_tradeWasteSample.DeleteTradeWasteSample();
                }
            }
            else
            {
                r += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error,
                "Unable to retrieve Account Service component in DeleteSample()");
            
            }
        }
        else
        {
            r += new Result( this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error,
            "Unable to load Account TW Field component in DeleteSample()" );
        }

       return r;
    }


    private Result SaveTradeWasteSample(ref ITradeWasteSample p_tradeWasteSample, GridState.GridRow p_sample, out int p_accountTWFieldKey)
    {

      Result r = Result.Success;
      bool bValid = true;
      int nTWFieldKey = NullDefault.IntDefault;
      p_accountTWFieldKey = NullDefault.IntDefault;
      String sSampleType = Converter.CastToString(p_sample.Cells["gcSampletype"].Value);
      IAccountService Acctsrv = CompList.GetByID( _ACCOUNTSERVICE ) as IAccountService;
      if( Acctsrv != null )
      {
         r += GetTradeWasteFieldKey(Acctsrv.ServiceOptions.ServiceOptionsKey, sSampleType, ref nTWFieldKey, ref bValid);
         if( r.IsSuccess )
         {
           if( bValid )
           {
             p_tradeWasteSample.TradeWasteField.TradeWasteFieldKey = nTWFieldKey;
             p_tradeWasteSample.ResultValue = Converter.CastToDouble( p_sample.Cells["gcResult"].Value );
             if( Converter.CastToString( p_sample.Cells["gcSampleDate"].Value ) != NullDefault.StringDefault )
             {
               p_tradeWasteSample.SampleDate =Convert.ToDateTime(p_sample.Cells["gcSampleDate"].Value );
             }
             if (Converter.CastToString(p_sample.Cells["gcEntryDate"].Value) != NullDefault.StringDefault)
              {
             p_tradeWasteSample.EntryDate =Convert.ToDateTime (p_sample.Cells["gcEntryDate"].Value );
              }
             if( Convert.ToBoolean(p_sample.Cells["gcExclude"].Value ))
             {
               p_tradeWasteSample.IsExcluded = true;
             }
             else 
             {
               p_tradeWasteSample.IsExcluded = false;
             }
            
             p_tradeWasteSample.LineItem.LineItemKey =Converter.CastToLong ( p_sample.Cells["gcLineItem"].Value );
             


             r += GetAccountTWField(Acctsrv.AccountServiceKey, sSampleType, out p_accountTWFieldKey,p_tradeWasteSample.EntryDate);
           }
         }
      }
      else
      {
        r += new Result( this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
          "Unable to retrieve Account Service component in SaveTradeWasteSample()" );
      }

      return r;

    }



    /// <summary>
    /// Loads the trade waste fields for the sample type and service option and copies the first
    /// into a separate component to read its key. When none match, the key argument is left as it
    /// was, the valid flag is set to false, and a validation message is shown.
    /// </summary>
    private Result GetTradeWasteFieldKey(int p_iServiceOptionKey, string p_sSampleType, ref int p_nTradeWasteFieldKey, ref bool p_bValidSampleType)
    {
      Result r = Result.Success;

      ITradeWasteFieldCollection objTradeWasteColl = ServerApplication.NewComponent( "Welririx.Billing.TradeWasteFieldCollection", CurrentUser ) as ITradeWasteFieldCollection;
      if (objTradeWasteColl != null)
      {
          ITradeWasteField objTradeWaste = ServerApplication.NewComponent("Welririx.Billing.TradeWasteField", CurrentUser) as ITradeWasteField;
          if (objTradeWaste != null)
          {
              r += objTradeWasteColl.LoadTradeWasteFields(p_sSampleType, p_iServiceOptionKey);
              if (r.IsSuccess)
              {
                  // IsNoDataFound is read from r after the load result has been combined into it.
                  if (!r.IsNoDataFound)
                  {
                      r += objTradeWaste.CopyFrom(objTradeWasteColl[0]);
                      if (r.IsSuccess)
                      {
                          p_nTradeWasteFieldKey = objTradeWaste.TradeWasteFieldKey;
                      }
                  }
                  else
                  {
                      p_bValidSampleType = false;
                      // Appending "!gcSampletype" to the decorated grid id aims the message at the
                      // sample type column.
                      r += DisplayMessage("OnSectionOFSampleType", GetDecoratedName(_SAMPLEGRID) + "!gcSampletype", null);
                  }
              }
          }
          else
          {
              r += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
                  "Unable to create Trade Waste Field component in GetTradeWasteFieldKey()");
          }
      }
      else
      {
          r += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
              "Unable to create Account Trade Waste Collection component in GetTradeWasteFieldKey()");
      }
      return r;
    }

    /// <summary>
    /// Finds the account's TW field that applies to the sample type on the entry date, taking the
    /// first match.
    /// </summary>
    private Result GetAccountTWField(int p_accountServiceKey, string p_sampleType, out int p_accountTWFieldKey, DateTime p_entryDate)
    {
        Result r = Result.Success;

        IAccountTWFieldCollection objAccountTWFieldColl = NewComponent("Welririx.Billing.AccountTWFieldCollection", CurrentUser) as IAccountTWFieldCollection;
        // The out key is assigned before any branch, so the caller gets IntDefault whenever
        // nothing is found or creation fails.
        p_accountTWFieldKey = NullDefault.IntDefault;
        if (objAccountTWFieldColl != null)
        {

            r += objAccountTWFieldColl.LoadEffectiveTradeWasteTypes(p_accountServiceKey, p_sampleType, p_entryDate);
            if (r.IsSuccess)
            {
                if (!r.IsNoDataFound)
                {
                    p_accountTWFieldKey = ((IAccountTWField)objAccountTWFieldColl[0]).AccountTWFieldKey;

                }
                else
                {
                    // No match leaves the key at IntDefault and shows a message on the sample type
                    // column; the caller then checks the key itself.
                    r += DisplayMessage("NoAccountTWFieldDefind", GetDecoratedName(_SAMPLEGRID) + "!gcSampletype", null);
                }


            }
        }
        else
        {
            r += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
              "Unable to create Account TW Field Collection component in SaveTradeWasteSample()");
        }
        return r;
    }

    /// <summary>
    /// Reloads the shared sample collection for the current account service between the two dates;
    /// both date values come straight from the callers.
    /// </summary>
    private Result LoadTradeWasteDataTable(DateTime p_from,DateTime p_to)
    {
        Result r = Result.Success;

        ITradeWasteSampleCollection TWSampleColl = CompList.GetByID(_TRADEWASTESAMPLECOLLECTION) as ITradeWasteSampleCollection;
        if (TWSampleColl != null)
        {
            IAccountService Acctsrv = CompList.GetByID(_ACCOUNTSERVICE) as IAccountService;
            if (Acctsrv != null)
            {
                r += TWSampleColl.LoadTradeWasteSampleCollection(Acctsrv.AccountServiceKey, p_from, p_to);
            }
            else
            {
                r += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
                "NULLComponent in method LoadDataTable.");
            }

        }
        else
        {
            r += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error,
                "Error in method LoadDataTable.");
        }
        return r;
    }

    /// <summary>
    /// Loads a localized string by message id. An empty control id sends it as a page-level
    /// message, and any other id attaches it as a validation message on that control.
    /// </summary>
    private Result DisplayMessage(string p_sMessageID, string p_sControlId, EventDelegate p_eDelegate)
    {
        Result r = Result.Success;

        string sMessage = NullDefault.StringDefault;

        r += ServerApplication.Strings.LoadLocalString(ref sMessage, this, p_sMessageID);

        if (r.IsSuccess)
        {
            if (p_sControlId == NullDefault.StringDefault)
            {
                r += Page.AddCommand(new CmdSetPageLevelMsg("", sMessage, false));


            }
            else
            {
                r += Page.AddCommand(new CmdSetValidationMsg(p_sControlId, sMessage));
            }

            // A failed AddCommand gets an extra FAILEDOperation entry on top of its own result.
            if (!r.IsSuccess)
            {
                r += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error,
                "Display Message failed in DisplayMessage().");
            }
        }
        else
        {
            r += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error,
            "Unable to read resource file in DisplayMessage().");
        }

        return r;
    }

    /// <summary>
    /// Copies one grid row onto the sample. It first resolves the sample type code through
    /// GetTradeWasteFieldKey and the account's effective TW field through GetAccountTWField. It
    /// sets the field links only when both lookups succeed.
    /// </summary>
    private Result RecordTradeWasteSample(ref ITradeWasteSample p_objTradeWasteSample, GridState.GridRow p_grSample)
    {
        Result r = Result.Success;
        bool bValid = true;
        int nTWFieldKey = NullDefault.IntDefault;
        int nAccountTWFieldKey = NullDefault.IntDefault;

        String sSampleType = Converter.CastToString(p_grSample.Cells["gcSampletype"].Value);
        IAccountService Acctsrv = CompList.GetByID(_ACCOUNTSERVICE) as IAccountService;
        if (Acctsrv != null)
        {

            r += GetTradeWasteFieldKey(Acctsrv.ServiceOptions.ServiceOptionsKey, sSampleType, ref nTWFieldKey, ref bValid);

            if (r.IsSuccess)
            {

                if (bValid)
                {

                    p_objTradeWasteSample.TradeWasteField.TradeWasteFieldKey = nTWFieldKey;
                    p_objTradeWasteSample.ResultValue = Converter.CastToDouble(p_grSample.Cells["gcResult"].Value);
                    // Empty date cells leave the component's existing date, so an update keeps the
                    // date already stored.
                    if (Converter.CastToString(p_grSample.Cells["gcSampleDate"].Value) != NullDefault.StringDefault)
                    {
                        p_objTradeWasteSample.SampleDate = Convert.ToDateTime(p_grSample.Cells["gcSampleDate"].Value);
                    }

                    if (Converter.CastToString(p_grSample.Cells["gcEntryDate"].Value) != NullDefault.StringDefault)
                    {
                        p_objTradeWasteSample.EntryDate = Convert.ToDateTime(p_grSample.Cells["gcEntryDate"].Value);
                    }


                    // gcExclude is converted with Convert.ToBoolean and mapped straight onto
                    // IsExcluded.
                    if (Convert.ToBoolean(p_grSample.Cells["gcExclude"].Value))
                    {
                        p_objTradeWasteSample.IsExcluded = true;
                    }
                    else
                    {
                        p_objTradeWasteSample.IsExcluded = false;
                    }

                    p_objTradeWasteSample.LineItem.LineItemKey = Converter.CastToLong(p_grSample.Cells["gcLineItem"].Value);



                    // The entry date used here is the row's date, or the stored one if the cell
                    // was empty.
                    r += GetAccountTWField(Acctsrv.AccountServiceKey, sSampleType, out nAccountTWFieldKey, p_objTradeWasteSample.EntryDate);
                }
            }
            // Any lookup failure, an unknown type or no effective TW field adds this error.
            // Callers check IsSuccess, so the sample is then neither added nor updated.
            if (r.IsSuccess && bValid && nAccountTWFieldKey != NullDefault.IntDefault)
            {
                p_objTradeWasteSample.AccountTWField.AccountTWFieldKey = nAccountTWFieldKey;

            }
            else
            {
                r += new Result(this, AppletResultCodes.FAILEDOperation, ResultSeverity.Error,
                  "Sample type without a trade waste field or account TW field in RecordTradeWasteSample()");
            }
        }
        else
        {
            r += new Result(this, AppletResultCodes.NULLComponent, ResultSeverity.Error,
              "Unable to retrieve Account Service component in SaveTradeWasteSample()");
        }

        return r;
    }

        #endregion


}


}
