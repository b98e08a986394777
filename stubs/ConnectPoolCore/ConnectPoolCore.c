/*
 * Stand-in for the native core ConnectPoolCore.dll, which can't be had here.
 * Logging: WebLoggerInit and WebWriteLog write dated log files, or standard error in place of
 * the Windows event log.
 * Database: DllInit, DllRelease and the WebDB calls hand the work on to PostgreSQL through
 * libpq; the links' access libraries are only checked to exist, not loaded.
 */
#include <dirent.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>
#include <libpq-fe.h>

#pragma pack(push, 1)
typedef struct
{
    int m_eDebugLevel, m_eVerbosity, m_eEngine;
    char *m_LogPath, *m_LogName, *m_LogSource, *m_LogFileName, *m_LogFileSuffix1, *m_LogFileSuffix2;
    int m_iLogDays;
} CLoggerConfigStc;

typedef struct
{
    int m_iSize, m_iRetCode;
    char *m_csMessage, *m_csExplanation, *m_csStack;
} IOSRFullErrorDataStc;

typedef struct
{
    char m_csConnectString[1024];
    char m_csUser[128];
    char m_csPasword[128];
    char m_csDllPath[256];
    int m_eType, m_iInitialCount, m_iMaximumCount;
    char m_csCUPath[1024];
    char m_csMapaUserCfg[1024];
    int m_iLongOnly;
} DllConfigStc;
#pragma pack(pop)

#define IOSR_FILE 1
#define TYPE_COUNT 4

/* ---------------------------------------------------------------- logging */

static pthread_mutex_t g_LogLock = PTHREAD_MUTEX_INITIALIZER;
static int g_eEngine;
static char g_LogSource[256];
static char g_LogDir[1024]; /* ends in '/' */
static char g_LogBase[512]; /* file name without the date */

static const char *LevelName(int eLevel)
{
    switch (eLevel)
    {
    case 5: return "Debug4";
    case 8: return "Debug3";
    case 10: return "Debug2";
    case 20: return "Debug";
    case 30: return "Information";
    case 40: return "Warning";
    case 50: return "Error";
    case 90: return "Critical";
    case 100: return "Unset";
    default: return "Level";
    }
}

static const char *Str(const char *s)
{
    return s ? s : "";
}

/* Today shifted by iDays back, as the number yyyymmdd. */
static long DateNumber(int iDaysBack)
{
    time_t t = time(NULL) - (time_t)iDaysBack * 86400;
    struct tm tm;
    localtime_r(&t, &tm);
    return (tm.tm_year + 1900) * 10000L + (tm.tm_mon + 1) * 100 + tm.tm_mday;
}

/* Removes this logger's files (base_yyyymmdd.log) dated more than iLogDays days back. */
static void RemoveOldLogs(int iLogDays)
{
    DIR *dir = opendir(g_LogDir);
    struct dirent *ent;
    size_t iBase = strlen(g_LogBase);
    long lOldest = DateNumber(iLogDays);
    if (dir == NULL)
        return;
    while ((ent = readdir(dir)) != NULL)
    {
        char csDate[9];
        char csPath[2048];
        if (strncmp(ent->d_name, g_LogBase, iBase) != 0 || ent->d_name[iBase] != '_'
            || strlen(ent->d_name + iBase) != 13 || strcmp(ent->d_name + iBase + 9, ".log") != 0)
            continue;
        memcpy(csDate, ent->d_name + iBase + 1, 8);
        csDate[8] = '\0';
        if (strspn(csDate, "0123456789") != 8 || atol(csDate) >= lOldest)
            continue;
        snprintf(csPath, sizeof csPath, "%s%s", g_LogDir, ent->d_name);
        unlink(csPath);
    }
    closedir(dir);
}

int WebLoggerInit(CLoggerConfigStc *pConfig)
{
    char *p;
    size_t iLen;
    pthread_mutex_lock(&g_LogLock);
    g_eEngine = pConfig->m_eEngine;
    snprintf(g_LogSource, sizeof g_LogSource, "%s", Str(pConfig->m_LogSource));
    /* The settings name Windows paths: backslashes are separators here too. */
    snprintf(g_LogDir, sizeof g_LogDir - 1, "%s", Str(pConfig->m_LogPath));
    for (p = g_LogDir; *p; p++)
        if (*p == '\\')
            *p = '/';
    iLen = strlen(g_LogDir);
    if (iLen > 0 && g_LogDir[iLen - 1] != '/')
        strcat(g_LogDir, "/");
    if (pConfig->m_LogFileName != NULL && pConfig->m_LogFileName[0] != '\0')
        snprintf(g_LogBase, sizeof g_LogBase, "%s", pConfig->m_LogFileName);
    else
        snprintf(g_LogBase, sizeof g_LogBase, "%s%s%s", Str(pConfig->m_LogName),
                 Str(pConfig->m_LogFileSuffix1), Str(pConfig->m_LogFileSuffix2));
    if (g_eEngine == IOSR_FILE && iLen > 0)
    {
        mkdir(g_LogDir, 0755);
        if (pConfig->m_iLogDays >= 0)
            RemoveOldLogs(pConfig->m_iLogDays);
    }
    pthread_mutex_unlock(&g_LogLock);
    return 0;
}

int WebWriteLog(int eLevel, IOSRFullErrorDataStc *pMessage, int iToken)
{
    char csTime[32];
    time_t t = time(NULL);
    struct tm tm;
    FILE *out = stderr;
    int iRet = 0;
    localtime_r(&t, &tm);
    strftime(csTime, sizeof csTime, "%Y-%m-%d %H:%M:%S", &tm);
    pthread_mutex_lock(&g_LogLock);
    if (g_eEngine == IOSR_FILE)
    {
        char csPath[2048];
        snprintf(csPath, sizeof csPath, "%s%s_%ld.log", g_LogDir, g_LogBase, DateNumber(0));
        out = fopen(csPath, "a");
    }
    if (out == NULL)
        iRet = 1;
    else
    {
        if (out == stderr)
            fprintf(out, "%s: ", g_LogSource);
        fprintf(out, "%s %s [%d] %s\n", csTime, LevelName(eLevel), iToken, Str(pMessage->m_csMessage));
        if (pMessage->m_csExplanation != NULL && pMessage->m_csExplanation[0] != '\0')
            fprintf(out, "%s\n", pMessage->m_csExplanation);
        if (pMessage->m_csStack != NULL && pMessage->m_csStack[0] != '\0')
            fprintf(out, "%s\n", pMessage->m_csStack);
        if (out != stderr)
            fclose(out);
    }
    pthread_mutex_unlock(&g_LogLock);
    return iRet;
}

/* --------------------------------------------------------------- database */

typedef struct
{
    PGconn *m_pConn;
    int m_iLocks;
} DBHandle;

static pthread_mutex_t g_DbLock = PTHREAD_MUTEX_INITIALIZER;
static int g_bInitialised[TYPE_COUNT];

/* A string handed back through char**: malloc'd, so that the caller frees it. */
static char *Message(const char *csFormat, const char *csArg)
{
    char cs[2048];
    snprintf(cs, sizeof cs, csFormat, csArg);
    return strdup(cs);
}

/* Reads the lines ConnectString=... and UserCfg=... of a link's user settings file. */
static int ReadUserMngr(const char *csPath, char *csConnect, char *csUserCfg)
{
    char csLine[1024];
    FILE *in = fopen(csPath, "r");
    if (in == NULL)
        return 0;
    while (fgets(csLine, sizeof csLine, in) != NULL)
    {
        csLine[strcspn(csLine, "\r\n")] = '\0';
        if (strncmp(csLine, "ConnectString=", 14) == 0)
            snprintf(csConnect, 1024, "%s", csLine + 14);
        else if (strncmp(csLine, "UserCfg=", 8) == 0)
            snprintf(csUserCfg, 1024, "%s", csLine + 8);
    }
    fclose(in);
    return 1;
}

/* INVALID (0) and unknown values are no link type. */
static int IsLinkType(int eType)
{
    return eType > 0 && eType < TYPE_COUNT;
}

static int IsInitialised(int eType)
{
    int bRet;
    pthread_mutex_lock(&g_DbLock);
    bRet = IsLinkType(eType) && g_bInitialised[eType];
    pthread_mutex_unlock(&g_DbLock);
    return bRet;
}

int DllInit(DllConfigStc *pData, char **csConnectString, char **csUserCfg, char **ErrMsg)
{
    char csConnect[1024], csUser[1024];
    int iRet = 0;
    snprintf(csConnect, sizeof csConnect, "%.*s", (int)sizeof pData->m_csConnectString, pData->m_csConnectString);
    snprintf(csUser, sizeof csUser, "%.*s", (int)sizeof pData->m_csMapaUserCfg, pData->m_csMapaUserCfg);
    pData->m_csCUPath[sizeof pData->m_csCUPath - 1] = '\0';
    pData->m_csDllPath[sizeof pData->m_csDllPath - 1] = '\0';
    if (pData->m_csCUPath[0] != '\0' && !ReadUserMngr(pData->m_csCUPath, csConnect, csUser))
    {
        *ErrMsg = Message("Cannot read the user settings file %s", pData->m_csCUPath);
        iRet = 2;
    }
    *csConnectString = strdup(csConnect);
    *csUserCfg = strdup(csUser);
    if (iRet != 0)
        return iRet;
    if (!IsLinkType(pData->m_eType))
    {
        *ErrMsg = Message("Invalid link type for the library %s", pData->m_csDllPath);
        return 2;
    }
    if (access(pData->m_csDllPath, F_OK) != 0)
    {
        *ErrMsg = Message("Cannot load the library %s: the file does not exist", pData->m_csDllPath);
        return 2;
    }
    pthread_mutex_lock(&g_DbLock);
    if (g_bInitialised[pData->m_eType])
    {
        *ErrMsg = Message("The library %s is already initialised", pData->m_csDllPath);
        iRet = 1;
    }
    g_bInitialised[pData->m_eType] = 1;
    pthread_mutex_unlock(&g_DbLock);
    return iRet;
}

void DllRelease(int eType)
{
    pthread_mutex_lock(&g_DbLock);
    if (IsLinkType(eType))
        g_bInitialised[eType] = 0;
    pthread_mutex_unlock(&g_DbLock);
}

void *WebDBConnect(int eType, const char *csLogin, const char *csPassword, const char *csConnectString,
                   const char *csUserCfgPath, char **ErrMsg)
{
    const char *Keywords[] = {"dbname", "user", "password", NULL};
    const char *Values[] = {Str(csConnectString), csLogin, csPassword, NULL};
    PGconn *pConn;
    DBHandle *pHandle;
    if (!IsInitialised(eType))
    {
        *ErrMsg = strdup("The link's library is not initialised");
        return NULL;
    }
    pConn = PQconnectdbParams(Keywords, Values, 1);
    if (PQstatus(pConn) != CONNECTION_OK)
    {
        *ErrMsg = strdup(PQerrorMessage(pConn));
        PQfinish(pConn);
        return NULL;
    }
    pHandle = calloc(1, sizeof *pHandle);
    pHandle->m_pConn = pConn;
    return pHandle;
}

static int Ping(PGconn *pConn)
{
    PGresult *pRes = PQexec(pConn, "SELECT 1");
    int bOk = PQresultStatus(pRes) == PGRES_TUPLES_OK;
    PQclear(pRes);
    return bOk;
}

int WebDBValidateConnect(int eType, DBHandle *pHandle, int bHeartBeat, char **ErrMsg)
{
    if (pHandle == NULL)
    {
        *ErrMsg = strdup("No connection");
        return -5;
    }
    if (Ping(pHandle->m_pConn))
        return 0;
    PQreset(pHandle->m_pConn);
    if (PQstatus(pHandle->m_pConn) == CONNECTION_OK)
        return 0;
    *ErrMsg = strdup(PQerrorMessage(pHandle->m_pConn));
    return -5;
}

int WebDBDisconnect(int eType, DBHandle **ppHandle, char **ErrMsg)
{
    if (*ppHandle != NULL)
    {
        PQfinish((*ppHandle)->m_pConn);
        free(*ppHandle);
        *ppHandle = NULL;
    }
    return 0;
}

int WebDBIsLocked(DBHandle *pHandle, int *iSize, int bHeartBeat)
{
    pthread_mutex_lock(&g_DbLock);
    *iSize = pHandle != NULL ? pHandle->m_iLocks : 0;
    pthread_mutex_unlock(&g_DbLock);
    return *iSize > 0;
}

void WebDBLock(DBHandle *pHandle)
{
    pthread_mutex_lock(&g_DbLock);
    if (pHandle != NULL)
        pHandle->m_iLocks++;
    pthread_mutex_unlock(&g_DbLock);
}

int WebDBUnlock(DBHandle *pHandle, int bHeartBeat)
{
    int bRet = 0;
    pthread_mutex_lock(&g_DbLock);
    if (pHandle != NULL && pHandle->m_iLocks > 0)
    {
        pHandle->m_iLocks--;
        bRet = 1;
    }
    pthread_mutex_unlock(&g_DbLock);
    return bRet;
}
