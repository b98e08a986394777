# make test: builds the native stand-ins and the library, brings PostgreSQL up, runs the tests.
# make example: the same, then builds and runs the example.
export LD_LIBRARY_PATH := $(CURDIR)/stubs/ConnectPoolCore:$(CURDIR)/stubs/mpr$(if $(LD_LIBRARY_PATH),:$(LD_LIBRARY_PATH))
PSQL := runuser -u postgres -- psql -qtAc

.PHONY: test example stubs postgres

test: stubs postgres
	dotnet test tests/IOSRCommon.Tests

example: stubs postgres
	dotnet build example
	cd example/bin/Debug/net48 && mono Example.exe

stubs:
	$(MAKE) -C stubs/ConnectPoolCore
	$(MAKE) -C stubs/mpr

# Debian's cluster 15/main on 127.0.0.1, with the role and database of the tests and the example.
postgres:
	pg_ctlcluster 15 main status >/dev/null || pg_ctlcluster 15 main start
	cd / && { $(PSQL) "SELECT 1 FROM pg_roles WHERE rolname = 'iosr'" | grep -q 1 || $(PSQL) "CREATE ROLE iosr LOGIN PASSWORD 'iosr'"; }
	cd / && { $(PSQL) "SELECT 1 FROM pg_database WHERE datname = 'iosr'" | grep -q 1 || $(PSQL) "CREATE DATABASE iosr OWNER iosr"; }
