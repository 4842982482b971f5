/*
 * Reasons passed with a failed banner or icon ad receipt.
 */
namespace NendUnityPlugin.Common
{
    public enum NendErrorCode
    {
        AD_SIZE_TOO_LARGE,
        INVALID_RESPONSE_TYPE,
        FAILED_AD_REQUEST,
        FAILED_AD_DOWNLOAD,
        AD_SIZE_DIFFERENCES
    }
}
