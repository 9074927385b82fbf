@echo off
rem Backs up the keys that TaskbarTool changes, each to a .reg file beside this file.
reg export "HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\StuckRects3" "%~dp0StuckRects3.reg" /y
reg export "HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\MMStuckRects3" "%~dp0MMStuckRects3.reg" /y
reg export "HKCU\SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Advanced" "%~dp0Advanced.reg" /y
reg export "HKCU\Shell_Package_Migration" "%~dp0Shell_Package_Migration.reg" /y
