STUB := stubs/bin/ePenUsbWrapper.dll.so
export LD_LIBRARY_PATH := $(CURDIR)/stubs/bin:$(LD_LIBRARY_PATH)

.PHONY: test example

test: $(STUB)
	dotnet test tests

example: $(STUB)
	EPEN_DEVICE=$(CURDIR)/stubs/ePenDevice.txt dotnet run --project example

$(STUB): stubs/ePenUsbWrapper.c
	mkdir -p stubs/bin
	gcc -shared -fPIC -Wall -o $@ $< -lpthread
