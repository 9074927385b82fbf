@echo off
rem Restarts Explorer so it rereads the taskbar settings that TaskbarTool changed.
taskkill /f /im explorer.exe
start explorer.exe
