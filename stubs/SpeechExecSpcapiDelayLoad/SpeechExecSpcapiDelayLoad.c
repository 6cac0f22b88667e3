/*
 * Stand-in for the converter library SpeechExecSpcapiDelayLoad, which can't be had here. It exports
 * only the entry points that SPCAPIWrapper's called members reach, with the signatures of their
 * DllImport lines, and returns SPCAPIWrapper's SPC_* codes.
 *
 * Conversion is handed on to Debian's ffmpeg, run as a child process without a shell: the output is
 * a PCM WAV in the format of the WAVEFORMATEX passed. DSS and DS2 go to ffmpeg too.
 *
 * Encrypted DSS is a format of this stand-in's own: the 4 bytes 0x03 'e' 'n' 'c', then the DSS file
 * encrypted as by `openssl enc -aes-256-cbc -pbkdf2 -iter 10000 -md sha256`. Decryption is handed on
 * to Debian's openssl; the password goes through its environment, never on a command line.
 */
#include <fcntl.h>
#include <spawn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/wait.h>
#include <unistd.h>

#define SPC_OK 0
#define SPC_ERR 10
#define SPC_ERR_OPEN_FILE 14
#define SPC_ERR_WRITE_FILE 15
#define SPC_ERR_INVALID_WAVFMT 21
#define SPC_ERR_WAVFMT_IDENTICAL 23
#define SPC_ERR_CONVERT 27
#define SPC_ERR_INVALID_FILE 38

/* Layout of SEESpKitSRJobExecutor.Conversion.SECode.WAVEFORMATEX; keep the two in step. */
typedef struct
{
    short wFormatTag;
    short nChannels;
    int nSamplesPerSec;
    int nAvgBytesPerSec;
    short nBlockAlign;
    short wBitsPerSample;
    short cbSize;
    unsigned char extraBytes[100]; /* WAVEFORMATEXConstants.MAX_WAVEFORMATEX_EXTRA_SIZE */
} WAVEFORMATEX;

typedef int (*CallBack)(int param1, unsigned short param2, int param3);

static const unsigned char ENCRYPTED_DSS_MARKER[4] = { 0x03, 'e', 'n', 'c' };

extern char **environ;

/* Runs argv[0] from PATH with stdin and stdout taken from the given descriptors (-1: unchanged)
   and the given environment; returns its exit status, or -1 when it could not run. */
static int run(char *const argv[], int in, int out, char *const envp[])
{
    posix_spawn_file_actions_t actions;
    pid_t pid;
    int status = -1;

    posix_spawn_file_actions_init(&actions);
    posix_spawn_file_actions_addopen(&actions, 0, "/dev/null", O_RDONLY, 0);
    if (in >= 0)
        posix_spawn_file_actions_adddup2(&actions, in, 0);
    if (out >= 0)
        posix_spawn_file_actions_adddup2(&actions, out, 1);
    if (posix_spawnp(&pid, argv[0], &actions, NULL, argv, envp) == 0)
    {
        if (waitpid(pid, &status, 0) != pid || !WIFEXITED(status))
            status = -1;
        else
            status = WEXITSTATUS(status);
    }
    posix_spawn_file_actions_destroy(&actions);
    return status;
}

static int convert(const char *src, const char *dst, const WAVEFORMATEX *fmt)
{
    char channels[16], rate[16];
    const char *codec;
    char *argv[] = { "ffmpeg", "-nostdin", "-hide_banner", "-loglevel", "error", "-y", "-i", (char *)src,
                     "-vn", "-map_metadata", "-1", "-fflags", "+bitexact", "-flags", "+bitexact",
                     "-ac", channels, "-ar", rate, "-c:a", NULL, "-f", "wav", (char *)dst, NULL };

    if (access(src, R_OK) != 0)
        return SPC_ERR_OPEN_FILE;
    switch (fmt->wBitsPerSample)
    {
    case 8: codec = "pcm_u8"; break;
    case 16: codec = "pcm_s16le"; break;
    case 24: codec = "pcm_s24le"; break;
    case 32: codec = "pcm_s32le"; break;
    default: return SPC_ERR_INVALID_WAVFMT;
    }
    snprintf(channels, sizeof channels, "%d", fmt->nChannels);
    snprintf(rate, sizeof rate, "%d", fmt->nSamplesPerSec);
    argv[20] = (char *)codec;
    if (run(argv, -1, -1, environ) != 0)
    {
        unlink(dst);
        return SPC_ERR_CONVERT;
    }
    return SPC_OK;
}

static unsigned int le(const unsigned char *p, int bytes)
{
    unsigned int value = 0;
    while (bytes-- > 0)
        value = (value << 8) | p[bytes];
    return value;
}

/* Tells whether src is a PCM WAV whose RIFF header gives exactly the format of fmt. */
static int isIdenticalWav(const char *src, const WAVEFORMATEX *fmt)
{
    unsigned char header[12], chunk[16];
    int identical = 0;
    FILE *file = fopen(src, "rb");

    if (file == NULL)
        return 0;
    if (fread(header, 1, 12, file) == 12 && memcmp(header, "RIFF", 4) == 0 && memcmp(header + 8, "WAVE", 4) == 0)
    {
        while (fread(chunk, 1, 8, file) == 8)
        {
            unsigned int size = le(chunk + 4, 4);
            if (memcmp(chunk, "fmt ", 4) == 0)
            {
                identical = size >= 16 && fread(chunk, 1, 16, file) == 16
                    && le(chunk, 2) == 1 && le(chunk, 2) == (unsigned short)fmt->wFormatTag
                    && le(chunk + 2, 2) == (unsigned short)fmt->nChannels
                    && le(chunk + 4, 4) == (unsigned int)fmt->nSamplesPerSec
                    && le(chunk + 14, 2) == (unsigned short)fmt->wBitsPerSample;
                break;
            }
            if (fseek(file, size + (size & 1), SEEK_CUR) != 0)
                break;
        }
    }
    fclose(file);
    return identical;
}

int SMSPCWAVToWAV(const char *szWAVSrcFileName, const char *szWAVDstFileName, WAVEFORMATEX *pwfxDst,
                  CallBack pfnCallback, int lCallback)
{
    if (access(szWAVSrcFileName, R_OK) != 0)
        return SPC_ERR_OPEN_FILE;
    if (isIdenticalWav(szWAVSrcFileName, pwfxDst))
        return SPC_ERR_WAVFMT_IDENTICAL;
    return convert(szWAVSrcFileName, szWAVDstFileName, pwfxDst);
}

/* The wrapper passes no decryption password; an encrypted file fails to convert. */
int SMSPCDSSToWAV(const char *szDSSFileName, const char *szWAVFileName, WAVEFORMATEX *pwfxDst,
                  CallBack pfnCallback, int lCallback, const char *sDecryptionPwd)
{
    return convert(szDSSFileName, szWAVFileName, pwfxDst);
}

int SMSPCMP3ToWAV(const char *szMP3FileName, const char *szWAVFileName, WAVEFORMATEX *pwfxDst,
                  CallBack pfnCallback, int lCallback)
{
    return convert(szMP3FileName, szWAVFileName, pwfxDst);
}

int SMSPCWMAToWAV(const char *szWMAFileName, const char *szWAVFileName, WAVEFORMATEX *pwfxDst,
                  CallBack pfnCallback, int lCallback)
{
    return convert(szWMAFileName, szWAVFileName, pwfxDst);
}

/* Opens the file and reads past the encrypted DSS marker; returns -1 when the file can't be opened,
   -2 when the marker is missing. */
static int openEncrypted(const char *file)
{
    unsigned char marker[4];
    int fd = open(file, O_RDONLY);

    if (fd < 0)
        return -1;
    if (read(fd, marker, 4) != 4 || memcmp(marker, ENCRYPTED_DSS_MARKER, 4) != 0)
    {
        close(fd);
        return -2;
    }
    return fd;
}

int SMSPCIsEncryptedDSSFile(const char *szDSSFileName, int *iBoolResult)
{
    int fd = openEncrypted(szDSSFileName);

    *iBoolResult = fd >= 0;
    if (fd == -1)
        return SPC_ERR_OPEN_FILE;
    if (fd >= 0)
        close(fd);
    return SPC_OK;
}

int SMSPCDecryptDSSFile(const char *szSrcFileName, const char *szDstFileName, const char *szPassword)
{
    static const char PASSWORD_VARIABLE[] = "SPC_DECRYPTION_PASSWORD";
    char *argv[] = { "openssl", "enc", "-d", "-aes-256-cbc", "-pbkdf2", "-iter", "10000", "-md", "sha256",
                     "-pass", "env:SPC_DECRYPTION_PASSWORD", NULL };
    char **envp;
    size_t count = 0;
    int src, dst, status;

    src = openEncrypted(szSrcFileName);
    if (src < 0)
        return src == -1 ? SPC_ERR_OPEN_FILE : SPC_ERR_INVALID_FILE;
    dst = open(szDstFileName, O_WRONLY | O_CREAT | O_TRUNC, 0644);
    if (dst < 0)
    {
        close(src);
        return SPC_ERR_WRITE_FILE;
    }
    while (environ[count] != NULL)
        count++;
    envp = calloc(count + 2, sizeof *envp);
    memcpy(envp, environ, count * sizeof *envp);
    envp[count] = malloc(sizeof PASSWORD_VARIABLE + strlen(szPassword ? szPassword : "") + 1);
    sprintf(envp[count], "%s=%s", PASSWORD_VARIABLE, szPassword ? szPassword : "");

    status = run(argv, src, dst, envp);

    memset(envp[count], 0, strlen(envp[count]));
    free(envp[count]);
    free(envp);
    close(src);
    close(dst);
    if (status != 0)
    {
        unlink(szDstFileName);
        return SPC_ERR;
    }
    return SPC_OK;
}
