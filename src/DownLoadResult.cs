/*
 * The outcome of a resource download. Success is one value under every spelling the loaders use
 * (DownLoadResources sets EN_DOWNLOAD_SUCESS; the readers test SUCCESS, OK, EN_DOWNLOAD_SUCCESS,
 * EN_SUCESS, DLR_SUCCESS, DOWNLOAD_SUCCESS or EN_DLOAD_SUCCESS), so each of them accepts a
 * successful result. Failure is EN_DOWNLOAD_FAILED.
 */
public enum DownLoadResult
{
    EN_DOWNLOAD_SUCESS = 0,
    SUCCESS = EN_DOWNLOAD_SUCESS,
    OK = EN_DOWNLOAD_SUCESS,
    EN_DOWNLOAD_SUCCESS = EN_DOWNLOAD_SUCESS,
    EN_SUCESS = EN_DOWNLOAD_SUCESS,
    DLR_SUCCESS = EN_DOWNLOAD_SUCESS,
    DOWNLOAD_SUCCESS = EN_DOWNLOAD_SUCESS,
    EN_DLOAD_SUCCESS = EN_DOWNLOAD_SUCESS,
    EN_DOWNLOAD_FAILED = 1,
}
