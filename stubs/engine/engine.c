/*
 * Stand-in for the native engine library that the designer embeds (a renderer that can't be had
 * here). It exports the functions CocosApi calls, draws nothing, remembers the window handle that
 * InitializeApplication gets and returns it from GetHWnd, prints one line with the arguments of
 * each call that changes the scene, and returns true.
 * Build: gcc -shared -fPIC -o stubs/engine/libengine.so stubs/engine/engine.c
 */
#include <stdio.h>

static int hwnd = 0;

int InitializeApplication(int handle)
{
    hwnd = handle;
    printf("InitializeApplication %d\n", handle);
    fflush(stdout);
    return 1;
}

int GameCleanUp(void)
{
    printf("GameCleanUp\n");
    fflush(stdout);
    return 1;
}

int GameLoop(float interval)
{
    return 1;
}

int AddTableView(const char *name, int posX, int posY, int width, int height, int id)
{
    printf("AddTableView %s %d %d %d %d %d\n", name, posX, posY, width, height, id);
    fflush(stdout);
    return 1;
}

int AddControlButton(const char *name, int posX, int posY, int width, int height, int id)
{
    printf("AddControlButton %s %d %d %d %d %d\n", name, posX, posY, width, height, id);
    fflush(stdout);
    return 1;
}

int ChangeBaseProperty(const char *name, int posX, int posY, int width, int height, int id)
{
    printf("ChangeBaseProperty %s %d %d %d %d %d\n", name, posX, posY, width, height, id);
    fflush(stdout);
    return 1;
}

int GetHWnd(void)
{
    return hwnd;
}

int SetCursor(int type)
{
    return 1;
}
