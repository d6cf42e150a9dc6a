/*
 * Stand-in for the emulator engine 9821edll.dll. It emulates no machine: it keeps what the front
 * end sets, answers its queries and reports media changes through the callback, so that the
 * window's own code can run. Build: x86_64-w64-mingw32-gcc -shared -O2 -static-libgcc
 * -o stubs/9821edll.dll stubs/9821edll.c -lwinmm -lole32
 */
#include <windows.h>
#include <mmsystem.h>
#include <objbase.h>

#define EXPORT __declspec(dllexport)

typedef BOOL (WINAPI *CallBack)(int type, int param);

static CallBack callback;
static RECT windowRect;
static int cpuClock;
static BOOL power;
static int hddSize[2];
static BYTE keyAssign[4][288];
static WORD eeprom[16];
static BYTE tvram[8];

static void notify(int type, int param) {
	if (callback)
		callback(type, param);
}

/* Size of an existing file, or -1 when there is none. */
static LONGLONG fileSize(LPCWSTR path) {
	WIN32_FILE_ATTRIBUTE_DATA data;
	if (!GetFileAttributesExW(path, GetFileExInfoStandard, &data) || (data.dwFileAttributes & FILE_ATTRIBUTE_DIRECTORY))
		return -1;
	return ((LONGLONG)data.nFileSizeHigh << 32) | data.nFileSizeLow;
}

static LPWSTR copyString(LPCWSTR s) {
	size_t n = (lstrlenW(s) + 1) * sizeof(WCHAR);
	LPWSTR r = CoTaskMemAlloc(n);
	if (r)
		CopyMemory(r, s, n);
	return r;
}

EXPORT BOOL sl9821_init(CallBack cb, int clock) {
	int i, j;
	callback = cb;
	for (i=0; i<4; i++)
		for (j=0; j<288; j++)
			keyAssign[i][j] = 255;
	return TRUE;
}

EXPORT int sl9821_getInitError(void) { return 0; }
EXPORT void sl9821_exit(void) {}
EXPORT void sl9821_reset(void) {}

EXPORT void sl9821_setWindowSize(int scaling) {}
EXPORT void sl9821_setFit400line(BOOL fit400line) {}
EXPORT void sl9821_setAutoFit(BOOL autoFit) {}
EXPORT void sl9821_setExtMemory(int extMem) {}
EXPORT void sl9821_setSoundVolume(float beep, float fm, float ssg, float pcm, float rtm, float cdda) {}
EXPORT void sl9821_changeSamplingRate(int newrate, int buffering) {}
EXPORT void sl9821_setMouseMode(int mode) {}
EXPORT void sl9821_useJoystick(int mode) {}
EXPORT void sl9821_setMidiPort(int port, int intno) {}
EXPORT void sl9821_setMidiVolume(int volume) {}
EXPORT void sl9821_setComport(LPCWSTR path) {}
EXPORT void sl9821_setHostBaudrate(int baudrate) {}
EXPORT void sl9821_setComTerminal(void) {}
EXPORT void sl9821_setCdRomDevID(BYTE *vendor, BYTE *product) {}

EXPORT RECT sl9821_getWindowRect(void) { return windowRect; }
EXPORT void sl9821_setWindowRect(RECT r) { windowRect = r; }

EXPORT void sl9821_setCpuClock(int clock) { cpuClock = clock; }

EXPORT BOOL sl9821_poweron(HINSTANCE hInstance, BOOL isOn, int cpuType) {
	power = isOn;
	return TRUE;
}

EXPORT double sl9821_getStatisticalClock(void) {
	return power ? cpuClock : 0;
}

/* The index in the front end's fddtype table for an image of this size. */
static int fddType(LONGLONG size) {
	switch (size) {
	case 1261568: return 1;
	case 737280: return 2;
	case 655360: return 3;
	case 1474560: return 4;
	case 1228800: return 5;
	case 327680: return 8;
	default: return 0;
	}
}

/* type 1 is an image file, type 0 a host drive, which the stand-in has none of. */
EXPORT BOOL sl9821_setFdd(int index, int type, LPCWSTR path) {
	LONGLONG size;
	if (type != 1)
		return FALSE;
	if (!path || !*path) {
		notify(2 + index, 0);
		return TRUE;
	}
	size = fileSize(path);
	if (size < 0)
		return FALSE;
	notify(2 + index, 1 | (fddType(size) << 8));
	return TRUE;
}

/* type 1 is an image file, 0 a host drive and -1 ejects the drive. */
EXPORT BOOL sl9821_setCdRom(int type, LPCWSTR path) {
	LONGLONG size;
	if (type == 0)
		return FALSE;
	if (!path) {
		notify(6, 0);
		return TRUE;
	}
	size = fileSize(path);
	if (size < 0)
		return FALSE;
	notify(6, 1 | (int)((size / 1024) << 8));
	return TRUE;
}

/* Returns 1 when mounted, 0 when unmounted, -1 when the file can't be opened, -3 when it is no image. */
EXPORT int sl9821_setHdd(int drive, LPCWSTR path) {
	BYTE header[12];
	ULONGLONG bytes;
	DWORD n = 0;
	HANDLE h;
	if (drive < 0 || drive > 1)
		return -1;
	hddSize[drive] = 0;
	if (!path)
		return 0;
	h = CreateFileW(path, GENERIC_READ, FILE_SHARE_READ, NULL, OPEN_EXISTING, FILE_ATTRIBUTE_NORMAL, NULL);
	if (h == INVALID_HANDLE_VALUE)
		return -1;
	if (!ReadFile(h, header, sizeof(header), &n, NULL))
		n = 0;
	CloseHandle(h);
	if (n < sizeof(header) || memcmp(header, "HDIM", 4) != 0)
		return -3;
	CopyMemory(&bytes, header + 4, sizeof(bytes));
	hddSize[drive] = (int)(bytes >> 20);
	return 1;
}

EXPORT int sl9821_getHddSize(int drive) {
	return (drive < 0 || drive > 1) ? 0 : hddSize[drive];
}

/* hostKey is a host key code 0-255, or a pad button 0-31 plus 256; combo is the table 0-3. */
EXPORT BYTE sl9821_getKeyAssign(int hostKey, int combo) {
	if (hostKey < 0 || hostKey >= 288 || combo < 0 || combo >= 4)
		return 255;
	return keyAssign[combo][hostKey];
}

EXPORT BYTE sl9821_getDefaultKeyAssign(int hostKey, int combo) {
	return 255;
}

EXPORT void sl9821_setKeyAssign(int hostKey, int combo, BYTE assign) {
	if (hostKey >= 0 && hostKey < 288 && combo >= 0 && combo < 4)
		keyAssign[combo][hostKey] = assign;
}

/* type 1 is the EEPROM (16 words, the last the sum of the others), type 0 the TVRAM (8 bytes). */
EXPORT void *sl9821_getNVMem(int type) {
	return (type == 1) ? (void *)eeprom : (type == 0) ? (void *)tvram : NULL;
}

EXPORT BOOL sl9821_setNVMem(int type, void *pSrc) {
	WORD w[16], sum = 0;
	int i;
	if (type == 0) {
		CopyMemory(tvram, pSrc, sizeof(tvram));
		return TRUE;
	}
	if (type != 1)
		return FALSE;
	CopyMemory(w, pSrc, sizeof(w));
	for (i=0; i<15; i++)
		sum += w[i];
	if (sum != w[15])
		return FALSE;
	CopyMemory(eeprom, w, sizeof(eeprom));
	return TRUE;
}

EXPORT BOOL sl9821_initGamepad(HINSTANCE hInstance) { return TRUE; }

EXPORT LPWSTR sl9821_getGamepadName(int index) {
	JOYCAPSW caps;
	if (index < 0 || (UINT)index >= joyGetNumDevs() || joyGetDevCapsW(index, &caps, sizeof(caps)) != JOYERR_NOERROR)
		return NULL;
	return copyString(caps.szPname);
}

EXPORT int sl9821_selectGamepad(int index) { return index; }

EXPORT LPWSTR sl9821_getMidiName(int index) {
	MIDIOUTCAPSW caps;
	if (index < 0 || (UINT)index >= midiOutGetNumDevs() || midiOutGetDevCapsW(index, &caps, sizeof(caps)) != MMSYSERR_NOERROR)
		return NULL;
	return copyString(caps.szPname);
}

/* A device's id is its index plus 1; the MIDI mapper, index -1, has id 0. */
EXPORT UINT sl9821_selectMidibyIndex(int index) { return index + 1; }

EXPORT int sl9821_selectMidibyId(UINT id) {
	return (id >= 1 && id <= midiOutGetNumDevs()) ? (int)id - 1 : -1;
}
