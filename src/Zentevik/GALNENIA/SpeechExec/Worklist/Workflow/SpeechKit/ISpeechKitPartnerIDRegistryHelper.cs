/*
 * Declares one lookup that returns a string for a registry key name and value name.
 */
namespace Zentevik.GALNENIA.SpeechExec.Worklist.Workflow.SpeechKit
{
   public interface ISpeechKitPartnerIDRegistryHelper
   {
      string GetLocalMachineRegistryKeyValue(string keyName, string valueName);
   }
}
