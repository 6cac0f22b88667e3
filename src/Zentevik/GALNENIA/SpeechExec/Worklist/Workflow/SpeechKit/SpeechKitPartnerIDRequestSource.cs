namespace Zentevik.GALNENIA.SpeechExec.Worklist.Workflow.SpeechKit
{
   // The source application of requesting SpeechKit check-in.
   // Used when we need a particular SpeechKit account according to the requesting source, esp. in logging. 
   public enum SpeechKitPartnerIDRequestSource
   {
      /// <summary>
      /// Implicit values: EnterpriseDictate = 0 (the default) and SRServer = 1. Reordering the
      /// members changes stored or logged numbers.
      /// </summary>
      EnterpriseDictate,
      SRServer,
   }
}
