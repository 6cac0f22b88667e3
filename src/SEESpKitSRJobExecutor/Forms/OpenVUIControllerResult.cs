/*
 * Internal result of opening a VUI controller; OK is 0, the default value.
 */
namespace SEESpKitSRJobExecutor.Forms
{
   enum OpenVUIControllerResult
   {
      OK,
      Unknown_Error,
      DocumentToken_Invalid
   }
}
