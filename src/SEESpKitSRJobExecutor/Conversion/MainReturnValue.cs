/*
 * Process exit codes for the conversion step. Zero means success, the values in the tens name
 * command-line and input-file problems, and larger values mark a base value and an unknown result.
 */
using System.ComponentModel;

namespace SEESpKitSRJobExecutor.Conversion
{
   /// <summary>
   /// The attribute is only metadata for designers and serializers. default(MainReturnValue) and
   /// any unset field still hold 0, which is Success, not Unknown.
   /// </summary>
   [DefaultValue(MainReturnValue.Unknown)]
   public enum MainReturnValue
   {
      Success                                                                                          = 0,
      CommandLineIncorrect                                                                             = 10,
      InputFileNameIsEmpty                                                                             = 11,
      InputAudioFileExtensionIsNotSupported                                                            = 12,
      InputFileNotExists                                                                               = 13,
      InputFileNameInvalid                                                                             = 14,
      SPC_ERR_BASE                                                                                     = 1000,

      Unknown                                                                                          = 10000,
   }
}
